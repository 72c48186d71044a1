using System.Collections.Generic;
using System.Linq;

namespace BRAROTIA.Connection
{
	public class WebSocketFrameCollection : List<WebSocketFrame>
	{
		/// <summary>
		/// Keeps only the frames whose Executed is false, in their original order.
		/// </summary>
		public void Cleanup()
		{			
			var notExecutedList = this.Where(f => f.Executed == false).ToList();

			this.Clear();
			foreach (var item in notExecutedList)
			{
				this.Add(item);
			}
		}

		/// <summary>
		/// Adds a new empty frame and returns it so the caller can fill it in place.
		/// </summary>
		public WebSocketFrame Add()
		{
			var f = new WebSocketFrame();
			this.Add(f);
			return f;
		}
	}
}
