namespace com.branevia.system
{
	/// <summary>
	///
	///     #PACKAGE: com.branevia.system
	///     #FILENAME: IUpdateable.cs
	///     #INTERFACE: IUpdateable
	///
	/// </summary>
	public interface IUpdateable
	{
		/// <summary>
		/// 	#METHOD: Update
		/// 	#SYNTAX: void Update();
		///     #DESCRIPTION: Called once per frame by Core.Update while registered with Core.Add&lt;IUpdateable&gt;
		/// </summary>
		void Update();
	}
}
