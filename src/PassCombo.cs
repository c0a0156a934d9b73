// 4対1パスのコンボ表示キー（comboUI.AddValue のキー）
public static class PassCombo
{
	public enum COMBO_TYPE
	{
		SUCCESS = 2,	// パス成功（ダイレクトパスの表示）
	}
}
