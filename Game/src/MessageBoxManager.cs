/*
 * Queues dialog requests and shows them one at a time in a single NGUI box, with a plain,
 * scrolling or point-reward content panel and a one- or two-button footer. Every AddNewMessage
 * overload builds a MessageBoxData, queues it, and calls NextMessage if no box is on screen.
 * NextMessage switches on mIsClosed: when closed it dequeues into ShowMessage, which fills the box
 * and scales it open. When a box is open, a button click runs the matching action and NextMessage
 * shrinks the box; the tween's finish handler marks it closed and calls NextMessage again. That
 * call either shows the next queued message or shrinks and hides the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageBoxManager : MonoBehaviour {

    /// <summary>
    /// Data for one queued dialog; buttonNames and actions are paired by index, so button i runs
    /// actions[i].
    /// </summary>
    public class MessageBoxData
    {
        public string title;
        public string content;
        public PointType pointType;
        public int number;
        /// <summary>
        /// ShowMessage reads Length and element 0, so this needs a non-null array with at least one
        /// name.
        /// </summary>
        public string[] buttonNames;
        public System.Action[] actions;
        public MessageType messageType;
    }

    public enum MessageType
    {
        Normal,
        ScrollText,
        GivePoint,
    }

    /// <summary>
    /// ShowMessage casts this value to an index into spriteNames, so FriendPoint (0) picks the
    /// first sprite name and EP (3) picks the fourth.
    /// </summary>
    public enum PointType
    {
        FriendPoint,
        Gold,
        GEM,//元宝
        EP
    }

    public GameObject noTitleGroup;
    public GameObject titleGroup;
    public GameObject boxGroup;
    public UILabel titleLab;

    public GameObject normalGroup;
    public UILabel normalContentLab;

    public GameObject scrollTextGroup;
    public UILabel scrollContentLab;

    public GameObject pointGroup;
    public UILabel pointContentLab;
    public UILabel pointNumberLab;
    public UISprite pointTypeSprite;
    /// <summary>
    /// Indexed by (int)PointType, so its order and length must stay in step with that enum.
    /// </summary>
    private string[] spriteNames = new string[] { "Texture_Friend", "Coin", "Texture_Diamond", "Texture_babyBottle" };

    public GameObject twoButtonGroup;

    public NguiButton oneButton;
    public UILabel oneButtonLabel;
    
    public NguiButton twoButton;
    public UILabel twoButtonLabel;

    public NguiButton confirmButton;
    public UILabel confirmButtonLabel;

    /// <summary>
    /// Duration in seconds of both the open and the close scale tweens.
    /// </summary>
    public const float OPEN_SECONDS = 0.15f;

    /// <summary>
    /// Pending messages, oldest first; each is shown only after the previous box has finished
    /// closing.
    /// </summary>
    Queue<MessageBoxData> mDataQueue = new Queue<MessageBoxData>();
    MessageBoxData mCurrentMessageData;

    /// <summary>
    /// True while no message is on screen, and it starts true so the first AddNewMessage shows at
    /// once; ShowMessage clears it and the close tween's callback sets it again.
    /// </summary>
    bool mIsClosed = true;

    /// <summary>
    /// Each button sends its click to this GameObject by method name, so these strings must match
    /// the handler names below.
    /// </summary>
    public void Awake()
    {
        InitNguiBtn(oneButton, "ClickOneButton");
        InitNguiBtn(twoButton, "ClickTwoButton");
        InitNguiBtn(confirmButton, "ClickConfirmButton");
    }



    public void AddNewMessage(string title, string content, string buttonName, System.Action action, MessageType messageType = MessageType.Normal)
    {
        // The default point type and the number 0 only appear on screen for GivePoint messages.
        AddNewMessage(title, content, new string[] { buttonName }, new System.Action[] { action }, PointType.FriendPoint, 0, messageType);
    }

    public void AddNewMessage(string title, string content, string buttonName, System.Action action, PointType pointType, int number, MessageType messageType = MessageType.Normal)
    {
        AddNewMessage(title, content, new string[] { buttonName }, new System.Action[] { action }, pointType, number, messageType);
    }

    public void AddNewMessage(string title, string content, string[] buttonNames, System.Action[] actions, MessageType messageType = MessageType.Normal)
    {
        AddNewMessage(title, content, buttonNames, actions, PointType.FriendPoint, 0, messageType);
    }

    /// <summary>
    /// Every overload ends here. The message is queued first, and shows now if no box is open,
    /// otherwise after the current box closes.
    /// </summary>
    public void AddNewMessage(string title, string content, string[] buttonNames, System.Action[] actions, PointType pointType, int number, MessageType messageType = MessageType.Normal)
    {
        Debug.LogWarning("AddNewMessage=" + content);
        MessageBoxData data = new MessageBoxData();
        data.title = title;
        data.content = content;
        data.buttonNames = buttonNames;
        data.actions = actions;
        data.messageType = messageType;
        data.pointType = pointType;
        data.number = number;
        mDataQueue.Enqueue(data);

        // While a box is open the new message waits in the queue, and the close path in
        // NextMessage picks it up.
        if (mIsClosed)
            NextMessage();
    }

    /// <summary>
    /// Makes this message current, marks the box open, fills the layout and starts the open tween;
    /// the caller has already taken the message off the queue.
    /// </summary>
    void ShowMessage(MessageBoxData messageData)
    {
        mCurrentMessageData = messageData;
        mIsClosed = false;
        // A null or empty title chooses the title-less layout.
        titleGroup.SetActive(!string.IsNullOrEmpty(messageData.title));
        noTitleGroup.SetActive(string.IsNullOrEmpty(messageData.title));
        titleLab.text = messageData.title;

        normalGroup.SetActive(messageData.messageType == MessageType.Normal);
        scrollTextGroup.SetActive(messageData.messageType == MessageType.ScrollText);
        pointGroup.SetActive(messageData.messageType == MessageType.GivePoint);

        if (messageData.messageType == MessageType.Normal)
        {
            normalContentLab.text = messageData.content;
        }
        else if (messageData.messageType == MessageType.ScrollText)
        {
            scrollContentLab.text = messageData.content;
        }
        else if (messageData.messageType == MessageType.GivePoint)
        {
            pointContentLab.text = messageData.content;
            pointNumberLab.text = messageData.number.ToString();
            pointTypeSprite.spriteName = spriteNames[(int)messageData.pointType];
        }

        twoButtonGroup.SetActive(false);
        confirmButton.gameObject.SetActive(false);

        // Two or more names use the two-button row, and names past the second are ignored; a
        // single name uses the confirm button alone.
        if (messageData.buttonNames.Length >= 2)
        {
            twoButtonGroup.SetActive(true);
            oneButtonLabel.text = messageData.buttonNames[0];
            twoButtonLabel.text = messageData.buttonNames[1];
        }
        else
        {
            confirmButton.gameObject.SetActive(true);
            confirmButtonLabel.text = messageData.buttonNames[0];
        }

        TweenScale tweenScale = TweenScale.Begin(boxGroup, OPEN_SECONDS, Vector3.one);
        // Setting from after Begin makes every box grow from near-zero size to full size, whatever
        // scale it had before.
        tweenScale.from = Vector3.one * 0.01f;
    }

    void NextMessage()
    {
        // Activated first so the tweens on this object can run even after CloseFinished hid it.
        gameObject.SetActive(true);
        if (mIsClosed)
        {
            if (mDataQueue.Count > 0)
            {
                ShowMessage(mDataQueue.Dequeue());
            }
            else
            {
                // Nothing is showing and nothing is waiting: shrink the box, then let
                // CloseFinished decide whether to hide the manager.
                TweenScale tweenScale = TweenScale.Begin(boxGroup, OPEN_SECONDS, Vector3.one * 0.01f);
                tweenScale.from = Vector3.one;
                tweenScale.onFinished = CloseFinished;
            }
        }
        else
        {
            // A box is open: shrink it, and when the tween ends mark it closed and call
            // NextMessage again, which then takes the closed branch.
            TweenScale tweenScale = TweenScale.Begin(boxGroup, OPEN_SECONDS, Vector3.one * 0.01f);
            tweenScale.from = Vector3.one;
            tweenScale.onFinished += delegate(UITweener tweener)
            {
                mIsClosed = true;
                mCurrentMessageData = null;
                NextMessage();
            };
        }
    }

    void CloseFinished(UITweener tweener)
    {
        // Hides the manager unless messages are still waiting in the queue.
        gameObject.SetActive(mDataQueue.Count > 0);
    }

    /// <summary>
    /// Left button of a two-button box: runs the current message's first action if there is one,
    /// then closes the box.
    /// </summary>
    void ClickOneButton()
    {
        if (mCurrentMessageData != null && mCurrentMessageData.actions.Length > 1 && mCurrentMessageData.actions[0] != null)
        {
            mCurrentMessageData.actions[0]();
        }
        NextMessage();
    }

    /// <summary>
    /// Right button of a two-button box: runs the second action if there is one, then closes the
    /// box.
    /// </summary>
    void ClickTwoButton()
    {
        if (mCurrentMessageData != null && mCurrentMessageData.actions.Length > 1 && mCurrentMessageData.actions[1] != null)
        {
            mCurrentMessageData.actions[1]();
        }
        NextMessage();
    }

    /// <summary>
    /// Confirm button of a one-button box: runs the first action if there is one, then closes the
    /// box.
    /// </summary>
    void ClickConfirmButton()
    {
        if (mCurrentMessageData != null && mCurrentMessageData.actions.Length > 0 && mCurrentMessageData.actions[0] != null)
        {
            mCurrentMessageData.actions[0]();
        }
        NextMessage();
    }

    /// <summary>
    /// Points a button's click at a method of this GameObject by name and clears any callback and
    /// parameter it held; a null button is skipped.
    /// </summary>
    protected void InitNguiBtn(NguiButton btn, string methodName)
    {
        if (btn != null)
        {
            btn.m_objTarget = gameObject;
            btn.m_strOnClick = methodName;
            btn.gameObject.SetActive(true);
            btn.m_Callback = null;
            btn.m_Param = 0;
        }
    }

    /// <summary>
    /// Runs the action after the given number of seconds through a coroutine on this component; a
    /// null action is skipped when the wait ends.
    /// </summary>
    private void WaitForDelay(float time, System.Action action)
    {
        StartCoroutine(WaitDelay(time, action));
    }

    private IEnumerator WaitDelay(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
            action();
    }
}
