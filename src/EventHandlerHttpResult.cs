/*
 * Callback signatures for the outcomes of a web request: raw bytes, text with its response
 * headers, a texture, an asset bundle, or an error message.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void EventHandlerHTTPBytes(byte[] bytes);
public delegate void EventHandlerHTTPString(string text, Dictionary<string,string> responseHeaders);
public delegate void EventHandlerHTTPTextrue(Texture2D texture);
public delegate void EventHandlerHTTPAssetBundle(AssetBundle assetBundle);
public delegate void EventHandlerOnError(string error);
