using System.Collections;

namespace Jalsato.Unity
{
	/// <summary>
	/// One native callback: args are the message's arguments, in order.
	/// </summary>
	public interface ICallback
	{
		void execute( ArrayList args );
	}
}
