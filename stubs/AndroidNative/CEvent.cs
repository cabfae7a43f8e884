// Stand-in for the Android native plugin's event object: the data and the dispatcher of one dispatched event.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		private object _data;
		private EventDispatcher _dispatcher;

		public CEvent(object data, EventDispatcher dispatcher)
		{
			_data = data;
			_dispatcher = dispatcher;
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
