/*
 * Drives one gacha card. init builds a random run of candidate items with one top-ranked entry
 * slotted in. Hovering an idle card starts a coroutine that flashes those entries at falling
 * animator speed, and the card then settles on the result held in itemDBEntity and
 * displayItemDBEntity. Progress is a small state machine (idle, spin, skip, finalSpin, end) whose
 * transitions run leave and enter handlers. The spin waits for NextRandom before each next entry,
 * and ShowCardInfo, animatorReady and GachaCardEnd are public steps for outside callers to reveal
 * details and finish, while SetDataAndShowInfo shows a result directly with no spin.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GachaCardSItem : ToolTipSItem, IPointerEnterHandler
{
    [Serializable]
    public class GachaCardItemRankPicData
    {
        public GachaCardSItemRank gachaCardSItemRank = GachaCardSItemRank.N;
        public Sprite cardface;
    }

    [Serializable]
    public class GachaCardItemEffect
    {
        public GachaCardSItemRank gachaCardSItemRank = GachaCardSItemRank.N;
        public GameObject effect;
    }

    /// <summary>
    /// Values are cast and compared with itemRank integers when faces and effects are picked, so an
    /// item of rank 8 matches SR.
    /// </summary>
    public enum GachaCardSItemRank
    {
        N = 6,
        R  = 7,    
        SR  = 8, 
        UR  = 9,

    }

    /// <summary>
    /// idle waits for a hover, spin runs the entry sequence, finalSpin and skip both reveal the
    /// result (skip at speed 10), and end enables the tooltip.
    /// </summary>
    private enum CardState
    {
        idle = 0,
        spin = 1,
        skip = 2,
        finalSpin = 3,
        end = 4,
    }

    public enum TagType
    {
        None,
        New,
        Summon,
        StarUp,
    }

    public Sprite defaultCardFace;

    public GameObject cardName;
    public GameObject itemNum;
    public GameObject cardHeroImage;
    public GameObject cardItemImage;
    public GameObject cardface;
    public GameObject elementImage;
    public GameObject spinEffect;
    public GameObject spinEndEffect;
    public GameObject heroGachaEffect;
    public GameObject summonTag;
    public GameObject newTag;
    public GameObject starUpTag;

    /// <summary>
    /// Face sprites looked up by rank: heroes and displayed hero entries use the first list, soul
    /// gems the second.
    /// </summary>
    public List<GachaCardItemRankPicData> cardFaceForHero = new List<GachaCardItemRankPicData>();
    public List<GachaCardItemRankPicData> cardFaceForSoul = new List<GachaCardItemRankPicData>();

    /// <summary>
    /// Spin effects are switched on only through their N entry; end effects are matched by rank and
    /// are also the list playSpinEffect steps through.
    /// </summary>
    public List<GachaCardItemEffect> gachaCardItemSpinEffects = new List<GachaCardItemEffect>();
    public List<GachaCardItemEffect> gachaCardItemSpinEndEffects = new List<GachaCardItemEffect>();

    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so the defaults give 7 to 9 random
    /// entries before the top-ranked one is added.
    /// </summary>
    public int randomMinNum = 7;
    public int randomRange = 3;
    /// <summary>
    /// Entry i of n spins at (n - i) * spinSpeed, and finalSpin plays the end animation at this
    /// speed.
    /// </summary>
    public float spinSpeed = 0.5f;

    private bool isInit = false;
    private CardState m_cardState;
    private Animator m_animator;
    private Action<GachaCardSItem> m_spinOverCallback ;
    private Action<GachaCardSItem> m_endCallback;

    private Text m_cardNameText;
    private Text m_itemNumText;
    private Image m_cardHeroImage;
    private Image m_cardItemImage;
    private Image m_cardFaceImage;
    private Image m_elementImage;
  
    private Animator m_spinEffectAnimator;
   

    /// <summary>
    /// Item actually received; read for the tooltip and for the name and quantity at the reveal.
    /// </summary>
    public ItemDBEntity itemDBEntity { get; set; }
    public TagType tagtype { get; set; }

    /// <summary>
    /// Entry whose art and rank are shown; it can differ from itemDBEntity, which setCardData
    /// handles separately.
    /// </summary>
    public ItemDBEntity displayItemDBEntity { get; set; }

    public bool isShowStart { get; set; }

    private Dictionary<GachaCardSItemRank, Sprite> cardFaceForHeroTable = new Dictionary<GachaCardSItemRank, Sprite>();
    private Dictionary<GachaCardSItemRank, Sprite> cardFaceForSoulTable = new Dictionary<GachaCardSItemRank, Sprite>();

    private float m_animatorSpeed = 1f;
    /// <summary>
    /// Highest rank passed to init, floored at N (6), so maxItemRank 3 becomes 6; playSpinEffect
    /// only lights end-effect ranks at or below it.
    /// </summary>
    private int m_maxItemRank = -1;
    private List<ItemExcelEntity> m_randomCardInfo = new List<ItemExcelEntity>();
    /// <summary>
    /// Set by NextRandom and cleared by playSpin before each wait; the spin advances only while it
    /// is true.
    /// </summary>
    private bool m_readyToNextRandom;

    /// <summary>
    /// Caches components once; clearCardData and setCardData read these caches, so this has to run
    /// before either.
    /// </summary>
    private void runInit()
    {
        m_animator = GetComponent<Animator>();
        m_cardNameText = cardName.GetComponent<Text>();
		m_itemNumText = itemNum.GetComponent<Text>();
		m_cardHeroImage = cardHeroImage.GetComponent<Image>();
		m_cardItemImage = cardItemImage.GetComponent<Image>();
		m_cardFaceImage = cardface.GetComponent<Image>();
		m_elementImage = elementImage.GetComponent<Image>();

        isInit = true;
    }

    /// <summary>
    /// Resets the card for a new draw. spinOverCallback fires once just before the result is shown
    /// and endCallback from GachaCardEnd. The list must not be empty, because both random picks
    /// below index it without a check.
    /// </summary>
    public void init(List<ItemExcelEntity> canGachaItemExcelEntityLsit, int maxItemRank, Action<GachaCardSItem> spinOverCallback, Action<GachaCardSItem> endCallback)
    {
        if (!isInit)
        {
            runInit();
        }

        LocalizationText.replaceAllTextUnderGameObject(gameObject);

        SetAction(DownAction, UpAction);

        // The result is cleared here and has to be assigned before the reveal, at the latest
        // inside spinOverCallback, which finalSpin calls just before reading it.
        itemDBEntity = null;

        m_maxItemRank = Math.Max(maxItemRank, (int)GachaCardSItemRank.N);

        m_spinOverCallback = spinOverCallback;
        m_endCallback = endCallback;

        // Returns the state to idle so a hover can start a new spin.
        clearCardData();

        m_randomCardInfo = new List<ItemExcelEntity>();
        // Collects every item tied at the highest effective rank. A FullHero gets 100 added, so
        // any hero outranks any non-hero: a hero of rank 7 scores 107 and beats a soul gem of rank
        // 9.
        int maxListRank = -1;
        List<ItemExcelEntity> lastItem = new List<ItemExcelEntity>();
        foreach (ItemExcelEntity itemExel in canGachaItemExcelEntityLsit)
        {
            int itemRank = itemExel.itemRank;
            if (itemExel.itemType == ItemType.FullHero)
            {
                itemRank += 100;
            }

            // Lower ranks are skipped, a new maximum discards the ties gathered so far, and an
            // equal rank joins them.
            if (itemRank < maxListRank)
            {
                continue;
            }
            else if (itemRank > maxListRank)
            {
                maxListRank = itemRank;
                lastItem.Clear();
            }
            lastItem.Add(itemExel);
        }

        int randomObjCount = UnityEngine.Random.Range(randomMinNum, randomMinNum + randomRange);
        for (int i = 0; i < randomObjCount; i++)
        {            
            // Each entry is drawn independently from the full list, so entries may repeat.
            int randomItemExelIndex = UnityEngine.Random.Range(0, canGachaItemExcelEntityLsit.Count);

            m_randomCardInfo.Add(canGachaItemExcelEntityLsit[randomItemExelIndex]);
        }

        // The insert index runs from 0 to Count - 1, so the top item never lands last: with 8
        // random entries the list grows to 9 and the top item sits in one of the first 8 slots.
        int maxRankItemIndex = UnityEngine.Random.Range(0, lastItem.Count);

        int maxRankIndex = UnityEngine.Random.Range(0, m_randomCardInfo.Count);

        m_randomCardInfo.Insert(maxRankIndex, lastItem[maxRankItemIndex]);

        cardName.SetActive(false);
		itemNum.SetActive(false);

        PlayAnimation("new_gahca_start", 1f);
    }

    /// <summary>
    /// Shows the item tooltip only once the card has reached end, trying the placements in list
    /// order.
    /// </summary>
    public void DownAction(GameObject itemObj, int index)
    {
        if (getCardState() == CardState.end)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            NewToolTipContent_Item newToolTipContent_item = NewToolTip.instance.getContent<NewToolTipContent_Item>();
            newToolTipContent_item.item = itemDBEntity;

            List<ToolTipSide> orderOfSide = new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Bottom, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen };

            NewToolTip.instance.Show(rectTransform, newToolTipContent_item, orderOfSide);
        }

    }

    public void UpAction(GameObject itemObj, int index)
    {
        NewToolTip.instance.closeAll();
    }

    /// <summary>
    /// Only from idle: playSpin switches to spin in its first step, which runs inside
    /// StartCoroutine, so further hovers do nothing.
    /// </summary>
    public void OnPointerEnter (PointerEventData eventData)
	{	
        if (getCardState() == CardState.idle)
        {
            StartCoroutine(playSpin());
            StartCoroutine(playSpinEffect());
        }

	}

    /// <summary>
    /// Flashes each prepared entry in order with linearly falling speed: with 10 entries and
    /// spinSpeed 0.5, entry 0 plays at 5 and entry 9 at 0.5. Leaving spin for finalSpin stops every
    /// coroutine on this component, including playSpinEffect, and then reveals the result.
    /// </summary>
    private IEnumerator playSpin()
    {
        
        setCardState(CardState.spin);
        int randomCardInfoCount = this.m_randomCardInfo.Count;
        for (int i = 0; i < randomCardInfoCount;)
        {

            if (getCardState() != CardState.spin)
            {
                break;
            }
            ItemExcelEntity randomInfo = m_randomCardInfo[i];
			// Passing the same entry twice keeps the ids equal, so setCardData never takes its
			// display-differs branch while spinning.
			setCardData(false, randomInfo, randomInfo);
			float curSpeed = ((randomCardInfoCount - i)) * spinSpeed;
			PlayAnimation("new_gahca_spin", curSpeed);
            
            // Cleared after the frame starts, so only a NextRandom call from here on releases the
            // wait.
            m_readyToNextRandom = false;
            yield return new WaitUntil(checkNextSpin);
            i++;
           
        }

        setCardState(CardState.finalSpin);

    }

    /// <summary>
    /// Walks the end-effect list in order; for each entry ranked at or below m_maxItemRank it calls
    /// setSpinEffect and waits half a second, and higher ranks pass with no wait.
    /// </summary>
    private IEnumerator playSpinEffect()
    {
        
        int listCount = gachaCardItemSpinEndEffects.Count;
        for (int i = 0; i < listCount;)
        {
            GachaCardItemEffect gachaCardItemEffect = gachaCardItemSpinEndEffects[i];
            if (m_maxItemRank < (int)gachaCardItemEffect.gachaCardSItemRank)
            {
                StopCoroutine(playSpinEffect());
             
            }
            else
            {
				setSpinEffect((int)gachaCardItemEffect.gachaCardSItemRank);
				yield return new WaitForSeconds(0.5f);
			}

            i++;
        }
        
    }

    private bool checkNextSpin()
    {
        return m_readyToNextRandom;
    }

    private void setSpeed(float speed)
    {
        m_animatorSpeed = speed;
    }

    /// <summary>
    /// Runs on entering finalSpin or skip. The callback is nulled after its call, so a skip during
    /// finalSpin restarts the end animation without calling it again.
    /// </summary>
    private void finalSpin(float speed)
    {
        if (m_spinOverCallback != null)
        {
            m_spinOverCallback(this);
            m_spinOverCallback = null;
        }

        setCardData(true, displayItemDBEntity.excelData, itemDBEntity.excelData, itemDBEntity.quantity);
        PlayAnimation("new_gahca_end", speed);
    }

    /// <summary>
    /// Normalized time 0 restarts the state even if it is already playing.
    /// </summary>
    private void PlayAnimation(string animationName, float speed)
    {
        m_animator.speed = speed;
        m_animator.Play(animationName, -1, 0f);
    }

    /// <summary>
    /// Disabling the Animator freezes the card; clearCardData re-enables it.
    /// </summary>
    public void PauseAnimation()
    {
        m_animator.enabled = false;
    }

    public void resumeAnimation()
    {
        m_animator.enabled = true;
    }

    /// <summary>
    /// Ignored once ended; from idle or spin it jumps straight to the reveal at speed 10.
    /// </summary>
    public void Skip()
    {
        if (getCardState() != CardState.end)
        {
            setCardState(CardState.skip);
        }
    }

    /// <summary>
    /// displayItemDBEntity picks the face and hero art, itemExcelEntity is what was actually
    /// received. isComplete decides whether name and count text are written, though the branches
    /// below may overwrite it. A rank with no matching face entry leaves the previous face sprite.
    /// </summary>
    private void setCardData(bool isComplete, ItemExcelEntity displayItemDBEntity, ItemExcelEntity itemExcelEntity = null, int itemNum = 0)
    {
        if (isComplete)
        {

            m_cardNameText.text = itemExcelEntity.getName;
			m_itemNumText.text = "x " + itemNum.ToString();

        }
		else
		{
            m_cardNameText.text = string.Empty;
			m_itemNumText.text = string.Empty;
		}
        
        ItemAttribute itemHero = null;
        int heroID = -1;
        // Displayed and received entries differ: face and hero icon come from the displayed entry,
        // the count line shows the received item's name and quantity, and the name line shows the
        // hero's name.
        if (displayItemDBEntity.id != itemExcelEntity.id)
        {
			cardHeroImage.SetActive(true);
			cardItemImage.SetActive(false);

			foreach (GachaCardItemRankPicData chacardData in cardFaceForHero)
			{
				if ((int)chacardData.gachaCardSItemRank == displayItemDBEntity.itemRank)
				{
					m_cardFaceImage.sprite = chacardData.cardface;
					break;
				}
			}

			itemHero = displayItemDBEntity.itemAttributes[AttributeType.ItemHero];
			heroID = itemHero.baseValue;

			// Hero ids are zero-padded to three digits, so id 7 loads rheroicon_007.
			m_cardHeroImage.sprite = ImageLoader.LoadHeroIcon("rheroicon_" + heroID.ToString("000"));

			HeroExcelEntity heroExcelEntity = HeroExcelManager.Instance.GetDataByID(heroID);

            m_itemNumText.text = itemExcelEntity.getName + "x " + itemNum.ToString();
			m_cardNameText.text = heroExcelEntity.getName;
        }
        else if (itemExcelEntity.itemType == ItemType.FullHero)
		{
			cardHeroImage.SetActive(true);
			cardItemImage.SetActive(false);
            
            m_itemNumText.text = string.Empty;

            foreach (GachaCardItemRankPicData chacardData in cardFaceForHero)
			{
                if ((int)chacardData.gachaCardSItemRank == itemExcelEntity.itemRank)
				{
					m_cardFaceImage.sprite = chacardData.cardface;
					break;
				}
			}

            itemHero = itemExcelEntity.itemAttributes[AttributeType.ItemHero];
            heroID = itemHero.baseValue;
            m_cardHeroImage.sprite = ImageLoader.LoadHeroIcon("rheroicon_" + heroID.ToString("000"));
		}
        else if (itemExcelEntity.itemType == ItemType.HeroSoulGem)
        {
			cardHeroImage.SetActive(false);
			cardItemImage.SetActive(true);
			foreach (GachaCardItemRankPicData chacardData in cardFaceForSoul)
            {
                if ((int)chacardData.gachaCardSItemRank == itemExcelEntity.itemRank)
                {



                    m_cardFaceImage.sprite = chacardData.cardface;
                    break;
                }
            }

            itemHero = itemExcelEntity.itemAttributes[AttributeType.ItemHeroSoulGem];
            heroID = itemHero.baseValue;
			m_cardItemImage.sprite = ImageLoader.LoadItemPic(itemExcelEntity.itemPic);
        }
        else
        {
            // item
			cardHeroImage.SetActive(false);
			cardItemImage.SetActive(true);
            m_cardItemImage.sprite = ImageLoader.LoadItemPic(itemExcelEntity.itemPic);

            // Other items use the default face and get no element icon.
            m_cardFaceImage.sprite = defaultCardFace;

            itemHero = null;
        }

        cardface.SetActive(true);

        if (itemHero != null)
        {
			HeroExcelEntity heroExcelEntity = HeroExcelManager.Instance.GetDataByID(heroID);
            string elementIcon = string.Empty;
			switch (heroExcelEntity.elementType)
			{
				case ElementType.Normal:
					elementIcon = "NormalIcon";
					break;
				case ElementType.Water:
					elementIcon = "WaterIcon";
					break;
				case ElementType.Fire:
					elementIcon = "FireIcon";
					break;
				case ElementType.Nature:
					elementIcon = "NatureIcon";
					break;
				case ElementType.Darkness:
					elementIcon = "DarknessIcon";
					break;
				case ElementType.Light:
					elementIcon = "LightIcon";
					break;

			}

			m_elementImage.sprite = ImageLoader.LoadHeroIcon(elementIcon);

			elementImage.SetActive(true);
        }
        else
        {
            elementImage.SetActive(false);
        }
    }

    private void setHeroData()
    {
        
    }

    /// <summary>
    /// No-op when the state is unchanged; otherwise the old state's leave handler runs before the
    /// new state's enter handler.
    /// </summary>
    private void setCardState(CardState cardState)
    {
        if (m_cardState == cardState)
        {
            return;
        }
        leaveStateHandler(m_cardState);

        m_cardState = cardState;

        stateHandler(cardState);
    }

    /// <summary>
    /// Only leaving spin has an effect: it stops every coroutine on this component.
    /// </summary>
    private void leaveStateHandler(CardState cardState)
    {
        if (cardState == CardState.spin)
        {
            StopAllCoroutines();
        }
    }

    private void stateHandler(CardState cardState)
    {
        if (cardState == CardState.spin)
        {
            
        }
        else if (cardState == CardState.finalSpin)
        {
            finalSpin(spinSpeed);
        }
        else if (cardState == CardState.skip)
        {
            finalSpin(10f);
        }
    }

    private CardState getCardState()
    {
        return m_cardState;
    }

    /// <summary>
    /// Rewinds the animator, hides all spin and end effects, clears text, images and tags, and
    /// re-enables a paused animator; leaving spin here also stops running coroutines.
    /// </summary>
    private void clearCardData()
    {
        m_animator.Rebind();

        setSpinEffect();
        setSpinEndEffect();
        
        setCardState(CardState.idle);
        m_readyToNextRandom = false;

        m_cardNameText.text = string.Empty;
		m_itemNumText.text = string.Empty;
		cardface.SetActive(false);
		cardHeroImage.SetActive(false);
		cardItemImage.SetActive(false);
		elementImage.SetActive(false);

        resumeAnimation();

        summonTag.SetActive (false);
        newTag.SetActive (false);
        starUpTag.SetActive (false);
    }

    /// <summary>
    /// Repeated calls before playSpin next checks the flag advance it only once.
    /// </summary>
    public void NextRandom()
    {
        m_readyToNextRandom = true;
    }

    /// <summary>
    /// Hides spin effects, shows name, count and tag, and lights the end effect matching the
    /// displayed entry.
    /// </summary>
    public void ShowCardInfo()
    {
        setSpinEffect();

        cardName.SetActive(true);
		itemNum.SetActive(true);

        setTag();

        setSpinEndEffect(displayItemDBEntity.excelData);
    }

    /// <summary>
    /// Only switches tags on; clearCardData turns them off, and None shows nothing.
    /// </summary>
    private void setTag()
    {
        if (tagtype == TagType.Summon)
        {
            summonTag.SetActive (true);
        }
        if (tagtype == TagType.New)
        {
            newTag.SetActive (true);
        }
        if (tagtype == TagType.StarUp)
        {
            starUpTag.SetActive (true);
        }
    }
    
    /// <summary>
    /// -1 hides the spin root and every spin entry; any other value turns on the root and each
    /// entry ranked N, whatever rank is passed.
    /// </summary>
    private void setSpinEffect(int itemRank = -1)
    {
        
        if (itemRank == -1)
        {
            spinEffect.SetActive(false);
            foreach (GachaCardItemEffect effect in gachaCardItemSpinEffects)
            {
                effect.effect.SetActive(false);
            }
        }
        else
        {
			spinEffect.SetActive(true);
			foreach (GachaCardItemEffect effect in gachaCardItemSpinEffects)
			{
                if (effect.gachaCardSItemRank == GachaCardSItemRank.N)
                {
					effect.effect.SetActive(true);
				}
                
			}
        }
        

    }

    /// <summary>
    /// Null becomes a placeholder of type None and rank -1, which hides every end effect;
    /// heroGachaEffect and the rank-matched end effect light only for a FullHero.
    /// </summary>
    private void setSpinEndEffect(ItemExcelEntity itemExcelEntity = null)
    {
        if (itemExcelEntity == null)
        {
            itemExcelEntity = new ItemExcelEntity();
            itemExcelEntity.itemType = ItemType.None;
            itemExcelEntity.itemRank = -1;
        }

        if (itemExcelEntity.itemType == ItemType.FullHero)
        {
            heroGachaEffect.SetActive(true);
        }
        else
        {
            heroGachaEffect.SetActive(false);
        }

        foreach (GachaCardItemEffect effect in gachaCardItemSpinEndEffects)
        {

            if (itemExcelEntity.itemType == ItemType.FullHero && (int)effect.gachaCardSItemRank == itemExcelEntity.itemRank)
            {
                effect.effect.SetActive(true);
            }
            else
            {
                effect.effect.SetActive(false);
            }

        }
    }

    /// <summary>
    /// isShowStart must be set before this runs, since its value is copied into the animator's
    /// ShowStart flag.
    /// </summary>
    public void animatorReady()
    {
        m_animator.SetBool("ShowStart", isShowStart);
    }

    /// <summary>
    /// Reaching end enables the tooltip and makes Skip a no-op; endCallback fires on every call.
    /// </summary>
    public void GachaCardEnd()
    {
        setCardState(CardState.end);
        if (m_endCallback != null)
        {
            m_endCallback(this);
        }
    }
    /// <summary>
    /// Neither callback fires here. It relies on components cached by runInit, so init must have
    /// run at least once.
    /// </summary>
    public void SetDataAndShowInfo(GachaCardData gachaCardData)
    {
        clearCardData();

        cardName.SetActive(true);
        itemNum.SetActive(true);

        tagtype = gachaCardData.tagtype;
        itemDBEntity = gachaCardData.itemDBEntity;
        displayItemDBEntity = gachaCardData.displayItemDBEntity;
        setTag();

        setCardData(true, gachaCardData.displayItemDBEntity.excelData, gachaCardData.itemDBEntity.excelData, gachaCardData.itemDBEntity.quantity);
        setCardState(CardState.end);
    }

    public bool isEnd()
    {
        if (m_cardState == CardState.end)
        {
            return true;
        }
        return false;
    }

    
}
