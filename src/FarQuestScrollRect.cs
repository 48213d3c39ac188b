/*
 * Keeps a vertical list of level buttons snapped so that one level always sits at a fixed spot,
 * and reports that level. Init derives the row pitch from the content's GridLayoutGroup and places
 * the list at the player's current rank level. OnEndDrag clamps and snaps the content and stores
 * the level that GetRankLv returns. OnBeginDrag and OnEndDrag move the arrows outward and back by
 * the same 20 units, so they must run in pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using UnityEngine.EventSystems;

public class FarQuestScrollRect : MonoBehaviour ,IBeginDragHandler,IEndDragHandler{
	[SerializeField] GameObject m_Content;

	int m_iCurrnetLv;
	[SerializeField] GameObject[] arrow;
	float offset ;
	float btnSpaceing ;
	private float num = 14f;
    private float m_fNowPos;
	private PlayerData _playerData;

	public void Init(int BtnNum){
		num = BtnNum -2;
		_playerData = DataManager.Instance.GetPlayerData;

		// With a cell height of 100 and spacing of 10, offset is 161 and btnSpaceing is 109, and
		// level 2 sits exactly at offset.
		offset = m_Content.GetComponent<GridLayoutGroup>().cellSize.y*1.5f + m_Content.GetComponent<GridLayoutGroup>().spacing.y+1f;
		btnSpaceing = m_Content.GetComponent<GridLayoutGroup>().cellSize.y + m_Content.GetComponent<GridLayoutGroup>().spacing.y-1f;
		m_iCurrnetLv = Dorvimex.Game.Entity.FarQuestRankExcelManager.Instance.GetRankLevelByRankID (_playerData.playerDBEntity.farQuestRankId);
		SetPositionByLv (m_iCurrnetLv);
	}

	public void SetPositionByLv(int lv){
		int num = lv - 2;
		m_Content.transform.localPosition = new Vector3(0,num*btnSpaceing +offset);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		m_fNowPos = (m_Content.transform.localPosition.y-offset);
		if (m_fNowPos < -btnSpaceing) 
		{
			m_fNowPos = -btnSpaceing;
		}
		// The clamp allows rows -1 to num, and num is BtnNum minus 2, so the snapped level runs
		// from 1 to BtnNum.
		if (m_fNowPos >num*btnSpaceing) {
			m_fNowPos = num*btnSpaceing;
		}
		m_Content.transform.localPosition = new Vector3(0,m_fNowPos+offset);

		// The casts apply before the division, so this truncates toward zero, and the remainder
		// then rounds to the nearest row. With a pitch of 100, 160 gives base 1 and remainder 60,
		// which rounds to 2 and level 4. -70 gives base 0 and remainder -70, which rounds to -1
		// and level 1.
		int _basePos =(int) m_fNowPos/(int)btnSpaceing;
		float _Rest = m_fNowPos %btnSpaceing;
		if(_Rest>(btnSpaceing/2)){
			_basePos++;
		}
		if(_Rest<-(btnSpaceing/2)){
			_basePos--;
		}
		m_iCurrnetLv =_basePos+2;
		m_Content.transform.localPosition = new Vector3(0,_basePos*btnSpaceing+offset);
		for (int i = 0; i < arrow.Length; i++) {
			Vector3 pos = arrow[i].transform.localPosition;
			if (pos.x <0) {
				arrow[i].transform.localPosition = new Vector3(arrow[i].transform.localPosition.x+20,arrow[i].transform.localPosition.y);
			}else{
				arrow[i].transform.localPosition = new Vector3(arrow[i].transform.localPosition.x-20,arrow[i].transform.localPosition.y);
			}
		}
	}

	public int GetRankLv(){
		return m_iCurrnetLv;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		for (int i = 0; i < arrow.Length; i++) {
			Vector3 pos = arrow[i].transform.localPosition;
			if (pos.x <0) {
				arrow[i].transform.localPosition = new Vector3(arrow[i].transform.localPosition.x-20,arrow[i].transform.localPosition.y);
			}else{
				arrow[i].transform.localPosition = new Vector3(arrow[i].transform.localPosition.x+20,arrow[i].transform.localPosition.y);
			}
		}
	}
}
