// ModelUIManager.RequestHide で残すUI
public enum KeepUI
{
	NONE = 0,
}
