/*
 * Holds three string constants for cipher work: a default network hash, a 16-character
 * initialization vector string and a PEM-encoded RSA public key.
 */
using Soccer.Network;

public class CipherData {
	public const string DEFAULT_NETWORKHASH = "CmkR2Qhkz8sfBaWgLzeiy9nAHemQOvwp";
	
	public const string DEFAULT_IV_128 = "DnDjKZTWR4HIovX5";

	public const string PUBLIC_KEY_STRING = "-----BEGIN PUBLIC KEY-----\nMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDezl+TWFMtyjy+jsNPkoIiQS74\nW4TfxglrZPDgKGpiuet8iORHHJZVWPU2ovMMoOuoRMghx+CrxE8Rx6Q7rADCItRa\nE291HsOh0z8XXj+2TyIDYdlbMW30r1PpDFmwDVPvfIjO1FhU9FLlkbBU+L8BvIgi\nU2YoO3flE9MGoUBgvQIDAQAB\n-----END PUBLIC KEY-----";
}
