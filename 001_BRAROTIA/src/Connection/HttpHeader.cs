namespace BRAROTIA.Connection
{
	/// <summary>
	/// One HTTP header as a name and value pair.
	/// </summary>
	public class HttpHeader
	{
		public string Name
		{
			get;
			set;
		}
		public string Value
		{
			get;
			set;
		}
	}
}
