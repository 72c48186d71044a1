/*
 * Names two collection types: a plain list of channel profiles, and a key-sorted, lock-guarded
 * session map with string keys.
 */
using System;
using System.Collections.Generic;
using BRAROTIA.Common;
using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.BraveNor
{
	public class ChannelProfileCollection : List<ChannelProfile>
	{
	}

    public class ChannelClientSessionCollection : ThreadSafeSortedList<String, ChannelClientSession>
    {
    }
}
