// Stand-in for EasyMobile's IAPProduct: a store product named as the game names it.
namespace EasyMobile
{
	public class IAPProduct
	{
		public string Name { get; private set; }

		public IAPProduct(string name)
		{
			Name = name;
		}
	}
}
