// Stand-in for the maker's cipher. By the owner's rule it is no working decoder:
// Decrypt always refuses, and Encrypt keeps only a one-way digest (SHA-256, hex) of what it is given.
using System;
using System.Security.Cryptography;
using System.Text;

public static class PushEncryptor
{
	public static string Encrypt( string text )
	{
		return Convert.ToHexStringLower( SHA256.HashData( Encoding.UTF8.GetBytes( text ) ) );
	}

	public static string Decrypt( string text )
	{
		throw new NotSupportedException( "PushEncryptor.Decrypt: the maker's cipher is not available here" );
	}
}
