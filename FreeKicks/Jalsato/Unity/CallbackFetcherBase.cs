using System.Collections;

namespace Jalsato.Unity
{
	/// <summary>
	/// Routes native messages to callbacks by name. Subclasses fill registeredCallbacks (name to
	/// ICallback) and list the names they answer in callBackHandlersList.
	/// </summary>
	public abstract class CallbackFetcherBase
	{
		protected Hashtable registeredCallbacks = new Hashtable();

		public abstract Hashtable callBackHandlersList();

		/// <summary>
		/// Runs the callback registered under name with the message's arguments. A name with no
		/// callback is ignored.
		/// </summary>
		public void fetchCallback( string name, ArrayList args )
		{
			ICallback callback = registeredCallbacks[name] as ICallback;
			if ( callback != null ) {
				callback.execute( args );
			}
		}
	}
}
