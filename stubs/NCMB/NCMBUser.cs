// Stand-in for the NCMB SDK's NCMBUser: an account record of the class "user" in the local store; sign-up refuses
// a taken user name, log-in checks name and password; CurrentUser is the account signed up or logged in last.
namespace NCMB
{
	public class NCMBUser : NCMBObject
	{
		public static NCMBUser CurrentUser { get; private set; }

		public NCMBUser() : base("user") { }

		public string UserName
		{
			get { return (string)this["userName"]; }
			set { fields["userName"] = value; }
		}

		public string Password
		{
			set { fields["password"] = value; }
		}

		public void SignUpAsync(NCMBCallback callback)
		{
			if (NCMBStore.find(NCMBStore.load(), "user").Exists(user => UserName.Equals(user["userName"])))
			{
				callback(new NCMBException("E409001", "userName is duplication."));
				return;
			}
			SaveAsync((NCMBException error) =>
			{
				if (error == null) CurrentUser = this;
				callback(error);
			});
		}

		public static void LogInAsync(string name, string password, NCMBCallback callback)
		{
			NCMBObject found = NCMBStore.find(NCMBStore.load(), "user").Find(user => name.Equals(user["userName"]) && password.Equals(user["password"]));
			if (found == null)
			{
				callback(new NCMBException("E401002", "Authentication error with ID/PASS incorrect."));
				return;
			}
			CurrentUser = (NCMBUser)found;
			callback(null);
		}
	}
}
