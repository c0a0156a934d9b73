/*
 * Holds uniform records keyed by integer and returns json/uniforms as its resource path. Its Apply
 * runs SetExtParams on each entry and does not call base.Apply.
 */
namespace Soccer.Common
{
	/// <summary>
	/// ユニフォーム定義パラメーターマスターモデル(複数）
	/// </summary>
	public class UniformsModel:UniformModel
	{
		public new System.Collections.Generic.Dictionary< int, UniformModel.Param > uniforms;

		public override string GetResourcePath (int id = 0)
		{
			return "json/uniforms";
		}

		public override void Apply ()
		{
			foreach (var param in uniforms)
			{
				param.Value.SetExtParams();
			}
		}
	}
}
