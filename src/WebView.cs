/*
 * Holds the URL, colours and texts for a native web view identified by this object's name. It
 * forwards create, load, show and close requests to WebViewPlugin, and Show sends all the styling
 * before displaying the view.
 */
using UnityEngine;

public class WebView : MonoBehaviour {
	
	public string URL;
	public Color32 backgroundColor = new Color32(0, 0, 0, 255);
	public string loadingText = "正在加载...";
	public Color32 loadingTextColor = new Color32(255, 255, 255, 255);
	public string closeButtonText = "关闭";
	public Color32 closeButtonTextColor = new Color32(255, 255, 255, 255);
	public Color32 closeButtonBackgroundColor = new Color32(0, 0, 0, 255);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Create(int x, int y, int width, int height)
	{
		WebViewPlugin.Create(this.name, x, y, width, height);
	}
	
	public void LoadURL()
	{
		WebViewPlugin.LoadURL(this.name, URL);
	}
	public void Show()
	{
		WebViewPlugin.SetBackgroundColor(this.name, GetAndroidColor(backgroundColor));
		WebViewPlugin.SetCloseButtonColor(this.name, GetAndroidColor(closeButtonBackgroundColor));
		WebViewPlugin.SetCloseButtonTextColor(this.name, GetAndroidColor(closeButtonTextColor));
		WebViewPlugin.SetCloseButtonText(this.name, closeButtonText);
		WebViewPlugin.SetLoadingTextColor(this.name, GetAndroidColor(loadingTextColor));
		WebViewPlugin.SetLoadingText(this.name, loadingText);
		WebViewPlugin.Show(this.name);
	}
	
	public void Close()
	{
		WebViewPlugin.Close(this.name);
	}
	
	/// <summary>
	/// Packs the colour into a 32-bit ARGB int, with alpha in the top byte followed by red, green
	/// and blue. Opaque black (0,0,0,255) becomes 0xFF000000, which is negative as an int.
	/// </summary>
	public static int GetAndroidColor(Color32 color)
	{
		return color.a << 24 | color.r << 16 | color.g << 8 | color.b;
	}
}
