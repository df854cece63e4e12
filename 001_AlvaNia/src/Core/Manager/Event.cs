/*
 * Holds two read-only records for an event system: a raised event with its context, name and
 * argument array, and a Lua listener with a tag and whether it fires only once.
 */
using LuaInterface;

namespace Core.Manager
{
	internal class Event
	{
		private object _context;
		private string _name;
		private object[] _data;

		public Event(object context, string name, object[] data)
		{
			_context = context;
			_name = name;
			_data = data;
		}

		public object context
		{
			get { return _context; }
		}

		public string name
		{
			get { return _name; }
		}

		public object[] data
		{
			get { return _data; }
		}
	}

	internal class EventReference
	{
		private LuaFunction _listener;
		private string _tag;
		private bool _isOnce;
		
		public EventReference(LuaFunction listener, string tag, bool isOnce)
		{
			_listener = listener;
			_tag = tag;
			_isOnce = isOnce;
		}
		
		public LuaFunction listener
		{
			get { return _listener; }
		}
		
		public string tag
		{
			get { return _tag; }
		}
		
		public bool isOnce
		{
			get { return _isOnce; }
		}
	}
}
