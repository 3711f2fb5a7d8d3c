using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集管理：each atlas at a Resources path is loaded once and its sprites are looked up by name.
/// </summary>
public class PPTextureManage
{
    private static PPTextureManage instance;
    private Dictionary<string, Dictionary<string, Sprite>> atlasDic = new Dictionary<string, Dictionary<string, Sprite>>();

    public static PPTextureManage getInstance()
    {
        if (instance == null)
        {
            instance = new PPTextureManage();
        }
        return instance;
    }

    /// <summary>
    /// 从图集中取出名字为 name 的图片，没有时返回 null
    /// </summary>
    public Sprite LoadAtlasSprite(string resPath, string name)
    {
        Dictionary<string, Sprite> atlas;
        if (!atlasDic.TryGetValue(resPath, out atlas))
        {
            atlas = new Dictionary<string, Sprite>();
            Sprite[] sprites = Resources.LoadAll<Sprite>(resPath);
            for (int i = 0; i < sprites.Length; i++)
            {
                atlas[sprites[i].name] = sprites[i];
            }
            atlasDic.Add(resPath, atlas);
        }

        Sprite sprite;
        atlas.TryGetValue(name, out sprite);
        return sprite;
    }
}
