using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encryption of the game's saved text: AES with the project's own key, as Base64.
/// </summary>
public static class EncryptManager
{
	private static readonly byte[] gKey = SHA256.HashData( Encoding.UTF8.GetBytes( "GarvevikFramework" ) );

	private static Aes CreateAes( )
	{
		Aes l_Aes = Aes.Create( );
		l_Aes.Key = gKey;
		return l_Aes;
	}

	public static string Encrypt( string aStr )
	{
		using( Aes l_Aes = CreateAes( ) )
			return Convert.ToBase64String( l_Aes.EncryptCbc( Encoding.UTF8.GetBytes( aStr ) , gKey.AsSpan( 0 , 16 ) ) );
	}

	public static string Decrypt( string aStr )
	{
		using( Aes l_Aes = CreateAes( ) )
			return Encoding.UTF8.GetString( l_Aes.DecryptCbc( Convert.FromBase64String( aStr ) , gKey.AsSpan( 0 , 16 ) ) );
	}
}
