// Stand-in for EasyMobile's GameServices: a sign-in service that never signs the player in.
namespace EasyMobile
{
	public static class GameServices
	{
		static readonly ILocalUser localUser = new SignedOutUser();

		public static ILocalUser LocalUser { get { return localUser; } }

		public static bool IsInitialized()
		{
			return false;
		}

		// There is no sign-in service here, so the player stays signed out.
		public static void ManagedInit()
		{
		}

		class SignedOutUser : ILocalUser
		{
			public string id { get { return string.Empty; } }
		}
	}

	public interface ILocalUser
	{
		string id { get; }
	}
}
