/*
 * Routes three named native callbacks to static C# events. The constructor fills the inherited
 * registeredCallbacks table with one ICallback per name, and callBackHandlersList reports those
 * same names mapped to this instance. Each callback reads its arguments by position from an
 * ArrayList and raises its event only when someone has subscribed.
 */
using System;
using System.Collections;

namespace Jalsato.Unity
{
	public class CallbackFetcherSocial: CallbackFetcherBase
	{
		public delegate void UserNotLoggedIn();
		public delegate void DialogClosed( bool success, Hashtable info );
		public delegate void LocalNotificationAvailable( bool whileAwake, Hashtable userInfo );
		public delegate void CustomEvent( Hashtable eventInfo );
		public delegate void C2DMReceived( Hashtable messageInfo );

		public static event LocalNotificationAvailable OnLocalNotificationAvailable;
		public static event CustomEvent OnCustomEvent;
		public static event C2DMReceived OnC2DMReceivedEvent;
		
		private class LocalNotificationAvailableCallback : ICallback 
		{
			public void execute( ArrayList args )
			{
				if ( CallbackFetcherSocial.OnLocalNotificationAvailable != null ) {
					// Convert.ToBoolean accepts a bool, a "True"/"False" string or a number
					// (nonzero is true); a missing args[0] throws.
					bool whileAwake = Convert.ToBoolean( args[0] );
					// A value that is not a Hashtable becomes null and is passed on to handlers as
					// null.
					Hashtable userInfo = args[1] as Hashtable;
					CallbackFetcherSocial.OnLocalNotificationAvailable( whileAwake, userInfo );
				}
			}
		}
		
		private class CustomEventCallback : ICallback 
		{
			public void execute( ArrayList args )
			{
				if ( CallbackFetcherSocial.OnCustomEvent != null ) {
					Hashtable eventInfo = args[0] as Hashtable;
					CallbackFetcherSocial.OnCustomEvent( eventInfo );
				}
			}
		}

		private class C2DMCallback : ICallback 
		{
			public void execute( ArrayList args )
			{
				if ( CallbackFetcherSocial.OnC2DMReceivedEvent != null ) {
					Hashtable messageInfo = args[0] as Hashtable;
					CallbackFetcherSocial.OnC2DMReceivedEvent( messageInfo );
				}
			}
		}

		public CallbackFetcherSocial ()
		{
			initializeCallbacks();
		}
		
		private void initializeCallbacks() 
		{
			// Hashtable.Add throws if a key is already present, so each name can be registered
			// only once per table.
			registeredCallbacks.Add( "localNotificationAvailable", new LocalNotificationAvailableCallback() );
			registeredCallbacks.Add( "customEvent", new CustomEventCallback() );
			registeredCallbacks.Add( "C2DMMessageReceived", new C2DMCallback() );
		}
		
		/// <summary>
		/// Builds a new table on each call, using the same three keys registered in
		/// initializeCallbacks.
		/// </summary>
		public override Hashtable callBackHandlersList()
		{
			Hashtable callbacks = new Hashtable();
			callbacks.Add( "localNotificationAvailable", this );
			callbacks.Add( "customEvent", this );
			callbacks.Add( "C2DMMessageReceived", this );
			return callbacks;
		}
	}
}
