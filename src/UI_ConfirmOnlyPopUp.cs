/*
 * Shows a confirm-only popup in one of three modes. Item mode shows reward items and sigils, text
 * mode shows lines of text, and puzzle mode shows puzzle pieces. Each Show overload first fills
 * private lists and sets m_type, and opens the popup only if something remains to display. On
 * show, RenewData clears the relevant grid, loads one prefab per entry and sets the title. Closing
 * through Confirm or the background hides the panel, and OnHide then runs the stored callback
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;

public class UI_ConfirmOnlyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text Title;
	public ScrollRect ItemScrollRect;
	public GameObject ItemGrid;
	public GameObject TextGrid;

	public GameObject Puzzle_Hint;

	private static UI_ConfirmOnlyPopUp m_instance;

	public static UI_ConfirmOnlyPopUp Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ConfirmOnlyPopUp>();
			}
			return m_instance;
		}
	}

	public enum ContentType
	{
		ItemIcon,
		Text,
		Puzzle,
	}
	/// <summary>
	/// Chooses which branch RenewData draws. Each Show overload sets it before the popup opens.
	/// </summary>
	private ContentType m_type = ContentType.ItemIcon;

	private System.Action m_targetAction;
	private System.Action<Reward_SItem>  m_onClickAction;
	private System.Action<RewardSigil_SItem>  m_sigilOnClickAction;
	private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();
	private List<SigilDBEntity> m_sigilList = new List<SigilDBEntity>();
	private List<string> m_textList = new List<string>();
	private string m_title = string.Empty;
	private Queue<QueueContent> m_showQueue = new Queue<QueueContent>();
	private List<PuzzleData> m_puzzleList = new List<PuzzleData>();

	private class QueueContent
	{
		public string	Title = string.Empty;
		public string Content = string.Empty;
		public QueueContent(string _title, string _content)
		{
			Title = _title;
			Content = _content;
		}
	};

	private class PuzzleData
	{
		public string puzzleNameId;
		public int puzzleCount;
		public ItemDBEntity puzzleFirstBonus;
		public int puzzleSite;
		public int duplicatePoint;
	};

	public override void Initialize()
	{
		// The lists are replaced only when m_isInitialized is already set, so re-initializing
		// drops leftover content. The puzzle list is not reset here.
		if(m_isInitialized)
		{
			m_itemList = new List<ItemDBEntity>();
			m_sigilList = new List<SigilDBEntity>();
			m_textList = new List<string>();
			m_showQueue = new Queue<QueueContent>();
		}
		base.Initialize();
	}

	/// <summary>
	/// The title is a content key, not display text; it is turned into text through
	/// PanelContentExcelManager. The stored callbacks are handed to every item and sigil widget
	/// that RenewData creates.
	/// </summary>
	public void Show(string title, List<ItemDBEntity> itemList, List<SigilDBEntity> sigilList = null, System.Action targetAction = null, System.Action<Reward_SItem> itemOnClickAction = null, System.Action<RewardSigil_SItem> sigilItemOnClickAction = null)
	{
		m_type = ContentType.ItemIcon;
		
		// An empty title falls back to the default title key.
		if(title == string.Empty)
		{
			title = "UI_ConfirmOnlyPopUp_DefaultTitle";
		}

		m_title = PanelContentExcelManager.GetContentText(title);
		setItemList(itemList);
		setSigilList(sigilList);

		m_targetAction 	   = targetAction;
		m_onClickAction    = itemOnClickAction;
		m_sigilOnClickAction = sigilItemOnClickAction;

		// Checked after filtering, so a list whose items are all hidden or have zero quantity does
		// not open the popup.
		if (m_itemList.Count > 0 || m_sigilList.Count > 0)
		{
			Show(true);
		}
	}

	/// <summary>
	/// Puzzle mode always uses the default title. It opens only if at least one puzzle entry was
	/// built.
	/// </summary>
	public void Show(Dictionary<int, List<XOperation_WeightedGiftRecord>> puzzleDatas)
	{
		m_type = ContentType.Puzzle;

		setPuzzleData(puzzleDatas);
		m_title = PanelContentExcelManager.GetContentText("UI_ConfirmOnlyPopUp_DefaultTitle");

		if (m_puzzleList != null && m_puzzleList.Count > 0)
		{
			Show(true);
		}
	}

	private void setPuzzleData(Dictionary<int, List<XOperation_WeightedGiftRecord>> puzzleDatas)
	{
		// A fresh list is created even for null input, so a null argument leaves puzzle mode with
		// nothing to draw.
		m_puzzleList = new List<PuzzleData>();
		if (puzzleDatas == null)
		{
			return;
		}
		foreach (var puzzleData in puzzleDatas)
		{
			//current data
			XOperationBase currOperationData  = XOperationBaseManager.Instance.GetDataByID(puzzleData.Key);

			// Operation IDs with no operation record, or with no puzzle parameters for their
			// generator key, are skipped silently.
			if (currOperationData != null)
			{
				XOperation_PuzzleParam operationPuzzleParam = null;

				XOperation_PuzzleParamManager.Instance.byOperationTable.
				TryGetValue(currOperationData.generator_key, out operationPuzzleParam);
			
				if (operationPuzzleParam != null)
				{
					foreach (var operationData in puzzleData.Value)
					{
						// Each record can add a normal entry, a rare entry, both or neither: a
						// side is added only when its site is 0 or more. For example,
						// normalPuzzleSite 2 with rarePuzzleSite -1 adds one normal entry at site
						// 2.
						if (operationData.normalPuzzleSite >= 0)
						{
							PuzzleData currPuzzleData = new PuzzleData ();
							currPuzzleData.puzzleNameId = "UI_PuzzlePopup_NormalPuzzle";
							currPuzzleData.puzzleCount = operationPuzzleParam.normalPuzzleCount;
							// Enumerable.First throws if the bonus list is empty, so each puzzle
							// parameter needs at least one normal bonus and one rare bonus.
							currPuzzleData.puzzleFirstBonus = System.Linq.Enumerable.First<ItemDBEntity> (operationPuzzleParam.
								normalBonus);
							currPuzzleData.puzzleSite = operationData.normalPuzzleSite;
							currPuzzleData.duplicatePoint = operationData.duplicatePoint;
							m_puzzleList.Add (currPuzzleData);
						}

						if (operationData.rarePuzzleSite >= 0)
						{
							PuzzleData currPuzzleData = new PuzzleData ();
							currPuzzleData.puzzleNameId = "UI_PuzzlePopup_RarePuzzle";
							currPuzzleData.puzzleCount = operationPuzzleParam.rarePuzzleCount;
							currPuzzleData.puzzleFirstBonus = System.Linq.Enumerable.First<ItemDBEntity> (operationPuzzleParam.
								rareBonus);
							currPuzzleData.puzzleSite = operationData.rarePuzzleSite;
							currPuzzleData.duplicatePoint = operationData.duplicatePoint;
							m_puzzleList.Add (currPuzzleData);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Before the base show runs, the scroll view is reset to its top: a vertical normalized
	/// position of 1 means the top in Unity.
	/// </summary>
	protected override void OnShow()
	{
		//refresh to zero scroll view position
		ItemScrollRect.verticalNormalizedPosition = 1f;

		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
		// The hint is hidden first and turned back on only in puzzle mode, so it never carries
		// over from an earlier puzzle show.
		Puzzle_Hint.SetActive(false);
		//no parameter
		base.RenewData();

		switch (m_type)
		{
			case ContentType.ItemIcon:
				// The grid is cleared before anything is added. Items are added before sigils, so
				// items come first in the grid.
				MultiUIPanelBase.DestroyAllChildGameObject(ItemGrid);
				setItemToGrid();
				setSigilToGrid();
				break;
			case ContentType.Text:
				setTextToGrid();
				break;
			case ContentType.Puzzle:
				Puzzle_Hint.SetActive(true);
				setPuzzleToGrid();
				break;
		}
		SetParameter(m_title);
	}
	
	public void SetParameter(string _title)
	{
		if(Title != null)
		{
			Title.text = _title;
		}
	}
	
	#region panel_button_delegate
	private void setTextToGrid()
	{
		if (TextGrid == null)
		{
			return;
		}
		
		MultiUIPanelBase.DestroyAllChildGameObject(TextGrid);
		
		foreach (var currentText in m_textList)
		{
			GameObject reward_SItem = UI_PrefabLoader.Load(PrefabName.TextOnlySItem, TextGrid, GetType());
			
			if (reward_SItem != null)
			{
				string currentItem = currentText;
				TextOnly_SItem itemSItem = reward_SItem.GetComponent<TextOnly_SItem>();
				itemSItem.SetParameter(currentItem);
			}
		}
		
	}
	
	/// <summary>
	/// Each item widget gets the same shared click callback, which may be null.
	/// </summary>
	private void setItemToGrid()
	{
		if (ItemGrid == null)
		{
			return;
		}
		
		foreach (var currentItem in m_itemList)
		{
			GameObject reward_SItem = UI_PrefabLoader.Load(PrefabName.Reward_SItem, ItemGrid, GetType());
			
			if (reward_SItem != null)
			{
				ItemDBEntity currentRewardItem = currentItem;
				Reward_SItem itemSItem = reward_SItem.GetComponent<Reward_SItem>();
				itemSItem.SetParameter(currentRewardItem, m_onClickAction);
			}
		}

	}

	private void setSigilToGrid()
	{
		if (ItemGrid == null)
		{
			return;
		}
		
		foreach (var currentItem in m_sigilList)
		{
			GameObject reward_SItem = UI_PrefabLoader.Load(PrefabName.RewardSigil_SItem, ItemGrid, GetType());
			
			if (reward_SItem != null)
			{
				RewardSigil_SItem itemSItem = reward_SItem.GetComponent<RewardSigil_SItem>();
				itemSItem.SetParameter(currentItem, m_sigilOnClickAction);
			}
		}
		
	}

	/// <summary>
	/// Each entry builds a PuzzleItem and places a Puzzle inside its container. The status map
	/// marks only that entry's site, so one piece is shown per row.
	/// </summary>
	private void setPuzzleToGrid()
	{
		DestroyAllChildGameObject (ItemGrid);
		if (m_puzzleList != null)
		{
			foreach (var currentItem in m_puzzleList)
			{
				//instance item
				GameObject reward_SItem = UI_PrefabLoader.Load ("PuzzleItem", ItemGrid, GetType ());

				PuzzleItem itemSItem = reward_SItem.GetComponent<PuzzleItem> ();
				itemSItem.setName (currentItem.puzzleNameId, currentItem.puzzleSite, currentItem.duplicatePoint);

				//display puzzle
				GameObject puzzle = UI_PrefabLoader.Load ("Puzzle", itemSItem.container, GetType ());
			
				Puzzle puzzleSItem = puzzle.GetComponent<Puzzle> ();
				puzzleSItem.createPuzzleMask (string.Empty, currentItem.puzzleCount, 
					currentItem.puzzleFirstBonus);

				Dictionary<int, bool> showList = new Dictionary<int, bool> ();
				showList.Add (currentItem.puzzleSite, true);

				puzzleSItem.refreshPuzzleStatus (showList);
			}
		}
		// The list is used up by drawing it. Another RenewData before the next puzzle Show leaves
		// the grid empty.
		m_puzzleList = null;
	}

	#endregion

	#region popUP functions

	private void clearItemList()
	{
		m_itemList = new List<ItemDBEntity>();
	}

	private void clearSigilList()
	{
		m_sigilList = new List<SigilDBEntity>();
	}

	private void clearTextList()
	{
		m_textList = new List<string>();
	}

	private void setItemList(List<ItemDBEntity> itemList)
	{
		clearItemList();

		if (itemList == null || itemList.Count <= 0)
		{
			return;
		}

		foreach (var item in itemList)
		{
			// Only items marked for display and with a quantity of at least 1 are kept; for
			// example, an item with quantity 0 is dropped.
			if(item.excelData.isDisplay && item.quantity >=1)
				m_itemList.Add(item);
		}
	}

	private void setSigilList(List<SigilDBEntity> sigilList)
	{
		// Copies into a new list, so later changes to the caller's list do not change what the
		// popup shows.
		clearSigilList();

		if (sigilList == null || sigilList.Count <= 0)
		{
			return;
		}

		foreach (var item in sigilList)
		{
			m_sigilList.Add(item);
		}
	}

	private void setTextList(List<string> textList)
	{
		// An empty input returns before the clear, so the texts shown last time stay in place.
		if (textList.Count <= 0)
		{
			return;
		}

		clearTextList();

		foreach (var item in textList)
		{
			m_textList.Add(item);
		}
	}

	#endregion

	#region blackground_onclick 
	private void hideAction()
	{
		Hide(true);
	}
	
	#endregion

	#region confirm_onclick
	public void Confirm_OnClick()
	{
		hideAction();
	}
	#endregion

	#region blackground_onclick
	public void BlackBackground_OnClick()
	{
		hideAction();
	}
	#endregion

	#region unity_func

	private void Awake()
	{
		m_instance = this;
	}
	
	private void OnDestroy()
	{
		m_instance = null;
	}

	protected override void OnHide()
	{
		base.OnHide();
		if (m_targetAction != null)
		{
			// The field is cleared before the call, so the callback runs once per stored action. A
			// new action that the callback stores through Show is not wiped out.
			System.Action action = m_targetAction;
			m_targetAction = null;
			action();
		}
	}

	#endregion
}
