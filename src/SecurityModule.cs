/*
 * Encrypts a byte buffer through the native AES128_ECB_encrypt in libAES, using a key fetched from
 * that library once and then altered in managed code. Every entry point runs _Init first, which
 * builds the static key only on its first call.
 */
using System.Runtime.InteropServices;


public class SecurityModule
{
	private SecurityModule()
	{
		_Init();
	}
	
	public static void EncryptBytes(byte[] bIn, byte[] bOut)
	{
		_Init();

		GCHandle[] pinBuffer = new GCHandle[3];
		pinBuffer[0] = GCHandle.Alloc(bIn, GCHandleType.Pinned);
		pinBuffer[1] = GCHandle.Alloc(_key, GCHandleType.Pinned);
		pinBuffer[2] = GCHandle.Alloc(bOut, GCHandleType.Pinned);
		
		AES128_ECB_encrypt(pinBuffer[0].AddrOfPinnedObject(), pinBuffer[1].AddrOfPinnedObject(), pinBuffer[2].AddrOfPinnedObject());
		
		for(int i = 0; i < pinBuffer.Length; i++)
		{
			pinBuffer[i].Free();
		}
	}
	
	public static void DecryptBytes(byte[] bIn, byte[] bOut)
	{
		_Init();
	}
	
	private static void _Init()
	{
		if(_IsInited) return;
		
		_key = new byte[16];
		GCHandle keyBuffer = GCHandle.Alloc(_key, GCHandleType.Pinned);
		AES128_getkey(keyBuffer.AddrOfPinnedObject());
		keyBuffer.Free();
		
		// Bytes 0 to 7 end as their inverse plus 2: each is flipped at its own index, then bumped
		// at indices 2j and 2j+1. Bytes 8 to 15 are only inverted, and the additions wrap modulo
		// 256.
		for(int i = 0; i < _key.Length; i++)
		{
			_key[i] = (byte)(_key[i]^0xFF);
			_key[i>>1] = (byte)(_key[i>>1]+1);
		}
		
		_IsInited = true;
	}
	
	[DllImport("libAES")]
	private static extern void AES128_ECB_encrypt(System.IntPtr input, System.IntPtr key, System.IntPtr output);
	[DllImport("libAES")]
	private static extern void AES128_ECB_decrypt(System.IntPtr input, System.IntPtr key, System.IntPtr output);
	[DllImport("libAES")]
	private static extern void AES128_getkey(System.IntPtr key);
	
	private static byte[] _key = null;
	private static bool _IsInited = false;
}
