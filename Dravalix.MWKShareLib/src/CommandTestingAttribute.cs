/*
 * Marks a command class with an explanation, the server it is sent to and a category, with the
 * shorter constructors chaining into the three-argument one to fill in defaults.
 */
namespace Dravalix.MWKShareLib {
	using System;


	#region CommandTestingAttribute

	/// <summary>
	/// Allowed on classes only, and since AllowMultiple keeps its default, at most once per class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class CommandTestingAttribute: Attribute
	{
		private CommandSendTo _targerServer;
		public CommandSendTo TargerServer {
			get { return _targerServer; }
			set { _targerServer = value; }
		}

		private string _explain;
		public string Explain {
			get { return _explain; }
			set { _explain = value; }
		}

		private CommandCategory _category;
		public CommandCategory Category {
			get { return _category; }
			set { _category = value; }
		}

		public CommandTestingAttribute(String explain):this(explain, CommandSendTo.GameServer, CommandCategory.Uncategorized) {
		}

		public CommandTestingAttribute(String explain, CommandSendTo targetServer) :this(explain, targetServer, CommandCategory.Uncategorized) {
			
		}

		/// <summary>
		/// Every constructor ends here; explain is stored as given, null included.
		/// </summary>
		public CommandTestingAttribute(String explain, CommandSendTo targetServer, CommandCategory category) {
			TargerServer = targetServer;
			Explain = explain;
			Category = category;
		}
	}

	#endregion

} // namespace Dravalix.MWKShareLib {
