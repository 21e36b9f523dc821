/*
 * Callback contract that receives a deferred deep link string.
 */
using UnityEngine;

public interface SingularDeferredDeepLinkHandler
{
	void OnDeferredDeepLink(string deepLink);
}
