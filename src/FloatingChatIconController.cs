/*
 * Drives a floating chat icon that the user can drag. While dragged, it follows the pointer inside
 * its parent and moves its preview box to the side facing the middle. Once released, Update eases
 * it to the nearer side edge, with its height clamped inside the parent. A click toggles the chat
 * popup and clears the red spot and preview box. SetMessageBox fills the preview with a coloured
 * sender name, the channel tag and the message, and shows it for three seconds. isDragging links
 * the drag handlers, click and Update; isActive, set through SetActive, decides whether the
 * preview appears.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FloatingChatIconController : MonoBehaviour,IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// 未讀訊息紅點
    /// </summary>
    [SerializeField] GameObject redSpot;
    /// <summary>
    /// 聊天室icon周圍的對話Box
    /// </summary>
    [SerializeField] GameObject messageBox;
    /// <summary>
    /// 上述對話Box的background物件
    /// </summary>
    [SerializeField] GameObject MB_Bg;
    /// <summary>
    /// 聊天圖示的左座標
    /// </summary>
    [SerializeField] GameObject leftPos;
    /// <summary>
    /// 聊天圖示的右座標
    /// </summary>
    [SerializeField] GameObject rightPos;
    /// <summary>
    /// FIC專用的相機
    /// </summary>
    [SerializeField] Camera chatCamera;
    /// <summary>
    /// When true, ShowIcon(true) leaves the icon's Image off.
    /// </summary>
    public bool inMainPanel;
    /// <summary>
    /// 控制MessageBox上顯示的文字內容的腳本
    /// </summary>
    public ChatSystem_QuckWindow_SItem script;

    /// <summary>
    /// Set between OnBeginDrag and OnEndDrag. While set, clicks are ignored and Update stops
    /// pulling the icon toward an edge.
    /// </summary>
    private bool isDragging;

    // singleton instance
    private static FloatingChatIconController _instance;
    public static FloatingChatIconController Instance { get { return _instance; } }

    void Awake()
    {
        // Each Awake replaces the instance, so Instance returns the icon that woke last.
        _instance = this;
    }

    public float screenWidth = 1136;
    public float screenHeight = 640;
    Vector2 xRange
    {
        get
        {
            // Half of the parent's width less the icon's sizeDelta width. Example: parent 1136 and
            // icon 100 give a range of -518 to 518.
            float realWidth = (transform.parent.GetComponent<RectTransform>().rect.width - GetComponent<RectTransform>().sizeDelta.x) * 0.5f;
            return new Vector2(-realWidth, realWidth);
        }
    }

    Vector2 yRange
    {
        get
        {
            float realHeight = (transform.parent.GetComponent<RectTransform>().rect.height - GetComponent<RectTransform>().sizeDelta.y) * 0.5f;
            return new Vector2(-realHeight, realHeight);
        }
    }

    /// <summary>
    /// 按住icon會觸發移動，鬆開時計算icon和”畫面左邊和右邊“中線的距離，移到對應方向
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localPos;
        // Uses Input.mousePosition rather than eventData, converted into the parent's local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform,
                                                                Input.mousePosition,
                                                                transform.parent.GetComponent<Camera>(),
                                                                out localPos);
        transform.localPosition = localPos;
        // In the right half the box goes to leftPos with its background turned 180 degrees; in the
        // left half it goes to rightPos. This check runs on every drag event.
        if (localPos.x > 0)
        {
            SetMessageBoxPos(true);
        }
        else
        {
            SetMessageBoxPos(false);
        }
    }

    /// <summary>
    /// 設定對話框的職位、朝向、大小
    /// </summary>
    /// <param name="left"></param>
    void SetMessageBoxPos(bool left)
    {
        if (left)
        {
            MB_Bg.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180.0f));
            messageBox.transform.position = leftPos.transform.position;
        }
        else
        {
            MB_Bg.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            messageBox.transform.position = rightPos.transform.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       
        isDragging = false;
    }

    /// <summary>
    /// icon的點擊靜置功能
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isDragging)
        {
            // With a null message this only hides the box, and only when isActive is set and the
            // popup is closed.
            SetMessageBox(false, null);
            redSpot.SetActive(false);
            if (UI_ChatSystemPopUp.Instance.m_isShow)
            {
                UI_ChatSystemPopUp.Instance.Hide(true);
            }
            else
            {
                UI_ChatSystemPopUp.Instance.Show(true);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
    }


    void Update()
    {
        if (!isDragging)
        {
            //基於當前icon位置，決定該最終被拖曳停下來的該區域
            Vector3 resultPos = Vector3.zero;

            // x of 0 or less picks the left limit and anything else picks the right one; y is
            // clamped into yRange.
            if (transform.localPosition.x <= 0)
            {//當position x值不為正，為靠近畫面左邊，也就是座標軸左邊
                resultPos = new Vector3(xRange.x,//設定為固定最大值
                                Mathf.Clamp(transform.localPosition.y, yRange.x, yRange.y), 0);
            }
            else
            {//為靠近畫面右邊
                resultPos = new Vector3(xRange.y,
                                Mathf.Clamp(transform.localPosition.y, yRange.x, yRange.y), 0);
            }
            //如果為自動飛，就lerp過去
            if (resultPos != transform.localPosition)
            {
                if ((resultPos - transform.localPosition).magnitude > 0.01f)
                {
                    // Each frame covers 5 times the unscaled frame time of the remaining gap,
                    // about one twelfth at 60 fps, so the motion slows as it nears the edge.
                    // Unscaled time keeps it moving when Time.timeScale is 0.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, resultPos, Time.unscaledDeltaTime * 5f);
                }
                else
                {//差距過小時直接變更位置
                    transform.localPosition = resultPos;
                }
            }
        }
    }

    /// <summary>
    /// 聊天室背景圖，ShowIcon會調整他是否顯示
    /// </summary>
    /// <param name="isActive"></param>
    public void ShowIcon(bool isActive)
    {
        if (isActive)
        {
            // Hiding always happens, but showing is skipped while inMainPanel is set.
            if (!inMainPanel)
            {
                GetComponent<Image>().enabled = true;
            }

        }
        else
        {
            GetComponent<Image>().enabled = false;
        }
    }

    bool isActive;
    /// <summary>
    /// 新聊天室按按鈕進來，給他用的，主要是處理紅點
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActive(bool isActive)
    {
        ShowIcon(isActive);
        // This toggles the red spot's Image, while SetRedSpotActive and the click toggle its
        // GameObject. Both must be on for it to show.
        redSpot.GetComponent<Image>().enabled = isActive;
        // SetMessageBox reads this to decide whether the preview box may appear.
        this.isActive = isActive;
    }

    /// <summary>
    /// 紅點開關，依善未讀訊息有無觸發
    /// </summary>
    /// <param name="active"></param>
    public void SetRedSpotActive(bool active = true)
    {
        if (!UI_ChatSystemPopUp.Instance.m_isShow)
        {
            // While the popup is open the red spot stays hidden, whatever is passed in.
            redSpot.SetActive(active);
        }
        else//開著時，隱藏紅點
        {
            redSpot.SetActive(false);
        }
    }


    public void SetMessageBox(bool active, ChatMessage chatMessage)
    {
        
        if (isActive)
        {
            if (!UI_ChatSystemPopUp.Instance.m_isShow)
            {
                // The box is shown only after SetActive(true) and while the popup is closed. Each
                // call here also starts a timer that hides it three seconds later.
                messageBox.SetActive(active);
                StartCoroutine(close());//到時間自動關掉，變成自動忽略
            }
        }
        // The text fields are filled even when the box itself is not shown.
        if (chatMessage != null)//已經轉換過後，就不是null值，都會進來      
        {
            
            string messageContent = UI_ChatSystemPopUp.Instance.getTranslateString(chatMessage.messageContent);//進行字串切割轉換
            //sender和自身訊息值的連結
            if (chatMessage.targetPlayerData != null)//如果是非系統訊息
            {
                // The nickname is the default sender; the branches below may replace it.
                script.sender.text = chatMessage.targetPlayerData.nickName;//小聊天室的發話人，從Gameplayer接收
            }
            //處理小聊天室上面說話的人名
            if (chatMessage.chatMessageType == ChatMessageType.SystemAnnouncement)//系統公告
            {
                script.chatType.sprite = UI_ChatSystemPopUp.Instance.systemTag;
                script.sender.text = PanelContentExcelManager.GetContentText("Chat_Announce");
            }
            else if (chatMessage.chatMessageType == ChatMessageType.ServerWide)//世界頻道
            {
                script.chatType.sprite = UI_ChatSystemPopUp.Instance.worldTag;
            }
            else if (chatMessage.chatMessageType == ChatMessageType.WhisperRecieve)//密語
            {
                script.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
            }
            else if (chatMessage.chatMessageType == ChatMessageType.WhisperSend)//密語
            {
                script.chatType.sprite = UI_ChatSystemPopUp.Instance.whisperTag;
                // Non-breaking spaces keep "To :" and the name together on one line.
                script.sender.text = "To\u00A0:\u00A0"+chatMessage.targetPlayerData.nickName;                
            }
            else if (chatMessage.chatMessageType == ChatMessageType.Guild)//公會
            {
                script.chatType.sprite = UI_ChatSystemPopUp.Instance.guildTag;
            }
            //小聊天室頭部-Player
            string resultText = "<color=#3CA3C3FF>" + script.sender.text + ":</color>" + messageContent;//加上色彩效果
            script.sender.text = resultText;
            //小聊天室頭部-頻道類型判別
            script.chatTypeText.text = PanelContentExcelManager.GetContentText(chatMessage.chatMessageType.ToString());

        }
    }

    IEnumerator close()
    {
        // A real-time wait, so a zero time scale cannot hold the box open.
        yield return new WaitForSecondsRealtime(3f);
        messageBox.SetActive(false);
    }
    
}
