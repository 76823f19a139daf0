/*
 * Static bridge to a Java class on Android. Each method opens a class handle, calls one static
 * method by name with the view's name as the first argument, and disposes the handle when the
 * method ends through the using declaration. No state is kept on the C# side, and every call looks
 * up the class again. The int and string arguments must match the Java method signatures, or the
 * call fails at run time.
 */
using UnityEngine;

public class WebViewPlugin {

	/// <summary>
	/// Passes the position and size as given, with no scaling or checking.
	/// </summary>
	public static void Create(string name, int x, int y, int width, int height)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("create", name, x, y, width, height);
	}
	
	public static void Close(string name)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("close", name);
	}
	public static void Show(string name)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("show", name);
	}
	public static void LoadURL(string name, string url)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("loadURL", name, url);
	}
	public static void SetBackgroundColor(string name, int color)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setBackgroundColor", name, color);
	}
	public static void SetCloseButtonColor(string name, int color)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setCloseButtonColor", name, color);
	}
	public static void SetCloseButtonTextColor(string name, int color)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setCloseButtonTextColor", name, color);
	}
	public static void SetLoadingTextColor(string name, int color)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setLoadingTextColor", name, color);
	}
	
	public static void SetCloseButtonText(string name, string text)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setCloseButtonText", name, text);
	}
	public static void SetLoadingText(string name, string text)
	{
		using AndroidJavaClass wnd = new AndroidJavaClass("com.evverio.webview.WebViewPlugin");
		wnd.CallStatic("setLoadingText", name, text);
	}
}
