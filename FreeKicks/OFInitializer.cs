/*
 * On Awake, registers the properties customizer before loading properties and sending them to
 * native code.
 */
using UnityEngine;
using Jalsato.Unity;

public class OFInitializer : MonoBehaviour
{
	void  Awake()
	{
		OFPropertiesCustomization.InitializePropertiesSystem();
		UnityToNativeProperties.LoadAndSendPropertiesToNative(null);
	}
}
