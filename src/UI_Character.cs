/*
 * Character selection popup. On open it finds the lobby and copies every row of the character
 * table into a list. It then grows or shrinks a pool of cell objects under a grid to match that
 * list, and binds each cell to its row. Cells call back into CharacterSelect or CharacterPurchase,
 * which update global user state, refresh the lobby and rebind all cells so their lock, own and
 * select states redraw. DoOpen must run before those callbacks, because it is what sets the lobby
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UI_Character : UI_Base
{
    private UI_Lobby _uiLobby = null;

    /// <summary>
    /// Snapshot of the character table, taken on each SetList, where row i is paired with cell i.
    /// </summary>
    private List<CharacterData> _dataList = null;

    public GameObject _copyPrefab;
    public UIGrid _grid;

    private List<UI_CharacterCell> _uiCellList = new List<UI_CharacterCell>();

    public void SetList()
    {
        _dataList = TableManager._characterTable.Values.ToList();

        Create_Prefab();
    }
    private void Create_Prefab()
    {
        int index;
        // Example: 5 rows and 3 cells adds cells 3 and 4. 3 rows and 5 cells deletes index 4, then
        // index 3, working from the end.
        if (_dataList.Count != _uiCellList.Count)
        {
            if (_dataList.Count > _uiCellList.Count)
            {
                for (index = _uiCellList.Count; index < _dataList.Count; index++)
                {
                    AddElement(index);
                }
            }
            else
            {
                index = _uiCellList.Count;
                while (index > _dataList.Count)
                {
                    DeleteElement(--index);
                }
            }
        }
        // If an AddElement call failed, the counts differ and RefreshInfo only logs an error.
        RefreshInfo();

        _grid.Reposition();
    }

    private void AddElement(int index)
    {
        GameObject obj = NGUITools.AddChild(_grid.gameObject, _copyPrefab);
        if (obj == null)
        {
            Debug.LogError("obj == null");
            return;
        }
        UI_CharacterCell characterCell = obj.GetComponent<UI_CharacterCell>();
        if(characterCell == null)
        {
            Debug.LogError("addData == null");
            return;
        }

        _uiCellList.Add(characterCell);
    }

    private void DeleteElement(int index)
    {
        // Rejects an index at or past the end of the cell list.
        if (_uiCellList.Count < index + 1)
        {
            Debug.LogError("uiList.Count : " + (index + 1));
            return;
        }

        NGUITools.Destroy(_uiCellList[index].gameObject);
        _uiCellList.RemoveAt(index);
    }

    private void RefreshInfo()
    {
        if (_dataList.Count != _uiCellList.Count)
        {
            Debug.LogError("" + _dataList.Count + "!=" + _uiCellList.Count);
            return;
        }

        for (int i = 0; i < _dataList.Count; i++)
        {
            _uiCellList[i].SetData(this, _dataList[i]);
        }
    }

    public void OnClick_Close()
    {
        Debug.Log("OnClick_Close()");
        AudioController.Play("SFX_UI_Button_Common");

        Close();
    }

    public void CharacterSelect(int selectId)
    {
        MonoSingleton<GameGlobal>.Instance.SetSelectCharacter(selectId);

        // Rebinding every cell moves the select frame from the old character's cell to the new
        // one.
        _uiLobby.RefreshUI();
        RefreshInfo();
    }

    public void CharacterPurchase(int id, int price)
    {
        AudioController.Play("SFX_UI_Button_Common");
        if (MonoSingleton<GameGlobal>.Instance._userInfo.gold < price)
        {
            UI_Dialog.CreateAlert("NotEnoughMoney");
            return;
        }

        // Gold is deducted and the lobby's gold label redrawn before the purchase is recorded
        // through GameGlobal.
        MonoSingleton<GameGlobal>.Instance._userInfo.gold -= price;
        _uiLobby.RefreshUI();
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnGold_Use_PurchaseCharacter", price);


        MonoSingleton<GameGlobal>.Instance.PurchaseCharacter(id);
        RefreshInfo();
    }

    protected override void DoOpen()
    {
        if (_uiLobby == null)
        {
            _uiLobby = FindObjectOfType<UI_Lobby>();
        }

        SetList();
    }

    protected override void DoClose()
    {
    }
}
