/// <summary>
/// Holds one box's type, degree, color, coin count, level-up flag and lock character id.
/// </summary>
public class TBoxInfo
{
	public int _countId;

	public E_BOX_TYPE _boxType = E_BOX_TYPE.NONE;

	public E_DEGREE _degree;

	public E_COLOR _color;

	public int _coinCount;

	public bool _isLevelUp;

	public int _lockCharacterId;

	public TBoxInfo(int countId)
	{
		_countId = countId;
		_lockCharacterId = 0;
	}
}
