/*
 * Tracks consecutive clean results and derives the super and ultra clean flags from thresholds
 * loaded by Init. Init must run before SetSuccess.
 */
using Custom;
using Pixel;
using UnityEngine;

public class TScoreInfo
{
	private int SUPER_CLEAN_COUNT;

	private int ULTRA_CLEAN_COUNT;

	public int _cleanCombo;

	public bool _isBounce;

	public bool _isClean;

	public bool _isHighJumping;

	public bool _isSuperClean;

	public bool _isUltraClean;

	public void Init(GameScoreData scoreData)
	{
		SUPER_CLEAN_COUNT = scoreData.superCleanCount;
		ULTRA_CLEAN_COUNT = scoreData.cleanComboCount;
		_cleanCombo = 0;
		_isBounce = false;
		_isClean = false;
		_isHighJumping = false;
		_isSuperClean = false;
		_isUltraClean = false;
	}

	public void SetSuccess(bool isBounce, bool isClean, bool isHighJumping)
	{
		// A clean result raises the combo by one, and any other result resets it to zero.
		_cleanCombo = isClean ? _cleanCombo + 1 : 0;
		_isBounce = isBounce;
		_isClean = isClean;
		_isHighJumping = isHighJumping;
		_isSuperClean = _cleanCombo >= SUPER_CLEAN_COUNT;
		// For example, with a threshold of 5, the fifth clean in a row clears every flag, then
		// sets the combo to 10 and marks clean and ultra. Super clean stays false on that call.
		if (_cleanCombo == ULTRA_CLEAN_COUNT)
		{
			Reset();
			_cleanCombo = 10;
			_isClean = true;
			_isUltraClean = true;
		}
		else
		{
			_isUltraClean = false;
		}
		Custom.Debug.Log("Bounce(" + isBounce + "), Clean(" + isClean + "), HighJump(" + isHighJumping + "), Combo(" + _cleanCombo + ")", Color.green);
	}

	public void Reset()
	{
		_cleanCombo = 0;
		_isBounce = false;
		_isClean = false;
		_isHighJumping = false;
		_isSuperClean = false;
		_isUltraClean = false;
	}
}
