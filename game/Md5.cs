using System;
using System.Security.Cryptography;
using System.Text;

public class Md5{

public static string Md5Sum(string strToEncrypt){ //lowercase hex md5 of the utf-8 bytes
	// Always 32 lowercase hex characters; null input throws.
	return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt)));
}
}
