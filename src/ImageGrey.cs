/*
 * Greys out images, texts, sprites and renderers by assigning shared materials. Each On method
 * finds its shader by name the first time, then assigns one lazily created material, so all greyed
 * objects of a kind share a single instance. A separate outline material is created lazily from
 * its own shader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ImageGrey {
	/// <summary>
	/// Built on first use from ShaderGrey as it stands then; later shader lookups do not replace
	/// it.
	/// </summary>
	static Material _mat;
	static Material _texMat;
	static Shader ShaderGrey;
	static Shader TextGrey;
	static Queue<Material> materialQueue = new Queue<Material>();

	static Shader _TextOutlineShader;
	static Material _mtextOutlineMat;

	public static Shader TextOutlineShader
	{
		get
		{
			if (_TextOutlineShader == null)
			{
				_TextOutlineShader = Shader.Find("mTextPro/mTextOutline");
			}
			return _TextOutlineShader;
		}
	}

	public static Material MtextOutlineMat
	{
		get
		{
			if (_mtextOutlineMat == null)
			{
				_mtextOutlineMat = new Material(TextOutlineShader);
			}
			return _mtextOutlineMat;
		}
	}

	public static Material GetMaterial() {
		if (_mat != null) { return _mat; }
		
		_mat = new Material(ShaderGrey);
		return _mat;
	}
	
	public static Material GetTextMaterial() {
		if (_texMat != null) { return _texMat; }
		
		_texMat = new Material(TextGrey);
		return _texMat;
	}

	public static void SetMaterial(Material mat) {
	}

	public static void OnImageGrey(Image image) {
		// The shader has to be found before GetMaterial, which builds the material from ShaderGrey
		// on its first call.
		if(ShaderGrey == null){
			ShaderGrey = Shader.Find("Sprites/ImageGrey");
		}
		
		image.material = GetMaterial();
	}
	
	public static void OnTextGrey(Text text) {
		// Same order for text: TextGrey must be set before GetTextMaterial first creates the text
		// material.
		if(TextGrey == null){
			TextGrey = Shader.Find("Sprites/TextGrey");
		}
		
		text.material = GetTextMaterial();
	}
	
	public static void OnSpriteGrey(SpriteRenderer spriteRenderer) {
		if(ShaderGrey == null){
			ShaderGrey = Shader.Find("Sprites/ImageGrey");
		}
		
		spriteRenderer.material = GetMaterial();
	}

	public static void OnRendererGrey(Renderer renderer)
	{
		if (ShaderGrey == null)
		{
			ShaderGrey = Shader.Find("Sprites/ImageGrey");
		}

		renderer.material = GetMaterial();
	}
}
