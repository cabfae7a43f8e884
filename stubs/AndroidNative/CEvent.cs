// Stand-in for the Android native plugin's event object: the name, the data and the dispatcher of one dispatched event.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		private string _name;
		private object _data;
		private EventDispatcher _dispatcher;

		public CEvent(string name, object data, EventDispatcher dispatcher)
		{
			_name = name;
			_data = data;
			_dispatcher = dispatcher;
		}

		public string name
		{
			get { return _name; }
		}

		public object data
		{
			get { return _data; }
		}

		public EventDispatcher dispatcher
		{
			get { return _dispatcher; }
		}
	}
}
