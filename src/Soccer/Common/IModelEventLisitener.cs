/*
 * Declares a generic listener that is notified with a model whose type derives from BaseParam.
 */
namespace Soccer.Common
{
	public interface IModelEventLisitener<TBaseModelParam> where TBaseModelParam : BaseParam
	{
		void OnModelCacheNotify(TBaseModelParam model);
	}
}
