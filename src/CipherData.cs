using Soccer.Network;

public class CipherData {
	public const string DEFAULT_NETWORKHASH = "";
	
	public const string DEFAULT_IV_128 = "";

	public const string PUBLIC_KEY_STRING = "";
}
