/*
 * Encrypts strings with DES, renders the ciphertext as uppercase hex, and reverses the process.
 * Encode and Decode take a caller-supplied key, while EncodeConst and DecodeConst use a key read
 * from GameInitConfigUtil.config on each call. Both directions derive Key and IV from the same key
 * string, so decoding needs the exact string that was used for encoding.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class SecurityUtil {

    private static string constSecurityKey
    {
        get
        {
            return GameInitConfigUtil.config.constSecurityCode;
        }
    }

	public static string Encode(string str,string password)
	{
		return SecurityUtil.Encrypt (str, password);
	}
	
	public static string Decode(string str,string password)
	{
		return SecurityUtil.Decrypt (str, password);
	}
	
	public static string EncodeConst(string str)
	{
		return SecurityUtil.Encrypt (str,constSecurityKey);
	}
	
	public static string DecodeConst(string str)
	{
		return SecurityUtil.Decrypt (str,constSecurityKey);
	}
    public static string getRandomSKey()
    {
        // The first 8 characters of a GUID string are hex digits, giving an 8-byte ASCII string,
        // which is the length DES needs for its key.
        string skey = System.Guid.NewGuid().ToString();
        skey = skey.Substring(0, 8);
        return skey;
    }





    #region 本地方法


    private static string Encrypt(string text, string key)
    {
        //创建加密对象
        var des = new DESCryptoServiceProvider();
        //[A].[将需要加密的字符串]放到byte数组中
        var inputBytes = Encoding.GetEncoding("UTF-8").GetBytes(text); //待加密的字节数组（先用UTF-8编码从string转换成byte[]）

        using (var encStream = new MemoryStream())
        {
            //配置des属性
            des.Key = Encoding.ASCII.GetBytes(key); //设置密钥及密钥向量
            des.IV = Encoding.ASCII.GetBytes(key);
            var cStream = new CryptoStream(encStream, des.CreateEncryptor(), CryptoStreamMode.Write); //将数据流链接到加密转换的流
                                                                                                       //[B].[开始加密]
            cStream.Write(inputBytes, 0, inputBytes.Length);
            // Writes the padded last block; without this the output would be missing its end.
            cStream.FlushFinalBlock();

            //[c].[将加密好的byte数组转换成字符串]
            var ret = new StringBuilder();
            foreach (byte b in encStream.ToArray())
            {
                ret.AppendFormat("{0:X2}", b); //【X2】2位数大写的16进制
            }
            return ret.ToString();
        }
    }

    private static string Decrypt(string cyphertext, string key)
    {
        if (string.IsNullOrEmpty(cyphertext))
        {
            return string.Empty; 
        }
        var des = new DESCryptoServiceProvider();

        //[a] 解密 -> 将string转换为byte[]
        var len = cyphertext.Length / 2;
        var inputByteArray = new byte[len];
        // Each pair of hex characters becomes one byte; an odd trailing character is dropped, and
        // non-hex text throws.
        for (var x = 0; x < len; x++)
        {
            var i = Convert.ToInt32(cyphertext.Substring(x * 2, 2), 16);
            inputByteArray[x] = (byte)i;
        }

        //[b] 将参数复制给加密对象 应用解密方法 创建MemoryStream对象以保存解密的数据
        des.Key = Encoding.ASCII.GetBytes(key);
        des.IV = Encoding.ASCII.GetBytes(key);
        using (var msDecrypt = new MemoryStream())
        {
            //[c]创建数据流链接 并应用des.密钥 密钥向量
            var cStream = new CryptoStream(msDecrypt, des.CreateDecryptor(), CryptoStreamMode.Write);
            //[d]写数据
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();

            //[e]将byte[]转string
            return Encoding.GetEncoding("UTF-8").GetString(msDecrypt.ToArray());
        }
    }
    #endregion
}
