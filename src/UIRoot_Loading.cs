/*
 * Routes loading-screen fades to one UI_Loading panel chosen by LOADING_STYLE.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRoot_Loading : UIRoot_Base
{
	public UI_Loading _uiLoading_Default;
	public UI_Loading _uiLoading_Alpha;
	public UI_Loading _uiLoading_CenterMask;
	public UI_Loading _uiLoading_CircleMask;

	private LOADING_STYLE _style;

    public void FadeIn(LOADING_STYLE style, System.Action callback)
    {
		// The style is remembered so FadeOut uses the same panel FadeIn used, which means FadeIn
		// must come first.
		_style = style;
		if(style == LOADING_STYLE.CenterMask)
			_uiLoading_CenterMask.FadeIn (callback);
		else if(style == LOADING_STYLE.CircleMask)
			_uiLoading_CircleMask.FadeIn (callback);
		else
		{
			// Default, Max and any other value fall back to the default panel.
			_uiLoading_Default.FadeIn (callback);
		}
    }

    public void FadeOut(System.Action callback)
    {
		if(_style == LOADING_STYLE.CenterMask)
			_uiLoading_CenterMask.FadeOut (callback);
		else if(_style == LOADING_STYLE.CircleMask)
			_uiLoading_CircleMask.FadeOut (callback);
		else
		{
			_uiLoading_Default.FadeOut (callback);
		}
    }
}
