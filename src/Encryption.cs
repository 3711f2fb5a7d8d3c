/*
 * Encrypts and decrypts strings with DES, turning UTF-16 text into Base64 and back. A string made
 * by Encrypt is read back by Decrypt only with the same key string.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class Encryption {
    public static string Encrypt(string encryptKey, string str) {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();   //实例化加/解密类对象    
        // DES takes an 8-byte key and UTF-16 gives two bytes per character, so the key string must
        // be exactly four characters: a four-letter key gives 8 bytes, while a five-letter one
        // gives 10 and CreateEncryptor throws.
        byte[] key = Encoding.Unicode.GetBytes(encryptKey); //定义字节数组，用来存储密钥    
        byte[] data = Encoding.Unicode.GetBytes(str);//定义字节数组，用来存储要加密的字符串  
        MemoryStream MStream = new MemoryStream(); //实例化内存流对象      
                                                   //使用内存流实例化加密流对象   
        CryptoStream CStream = new CryptoStream(MStream, des.CreateEncryptor(key, key), CryptoStreamMode.Write);
        // The same key bytes serve as both key and IV, so Decrypt must build its decryptor from
        // the same pair.
        CStream.Write(data, 0, data.Length);  //向加密流中写入数据      
        // Pads and writes the last partial 8-byte block; without it the tail of the data would be
        // missing from MStream.
        CStream.FlushFinalBlock();              //写入最后一块      
        return Convert.ToBase64String(MStream.ToArray());//返回加密后的字符串  
    }

    public static string Decrypt(string decryptKey, string str) {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();//实例化加/解密类对象          
        byte[] key = System.Text.Encoding.Unicode.GetBytes(decryptKey); //定义字节数组，用来存储密钥    
        // The input must be Base64 text such as Encrypt returns; anything else makes
        // FromBase64String throw.
        byte[] data = Convert.FromBase64String(str);//定义字节数组，用来存储要解密的字符串  
        MemoryStream MStream = new MemoryStream();//实例化内存流对象      
        CryptoStream CStream = new CryptoStream(MStream, des.CreateDecryptor(key, key), CryptoStreamMode.Write);
        CStream.Write(data, 0, data.Length);      //向解密流中写入数据     
        CStream.FlushFinalBlock();               //写入最后一块      
        // The bytes are read back as UTF-16, matching how Encrypt encoded the plain text.
        return Encoding.Unicode.GetString(MStream.ToArray());//返回解密后的字符串  
    }

}
