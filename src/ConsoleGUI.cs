/*
 * An in-game log viewer that exists only in debug builds and survives scene loads. While enabled
 * with IsDebug set, it subscribes to CustomConsole's message event. Each event delivers a snapshot
 * queue of messages, which is either stored in m_lastMessage or drawn straight into a reusable
 * pool of Text rows under ContentGrid. The debug button cycles m_iter through hidden (0), first
 * panel with the log grid (1) and second panel (2). Rows are drawn live only in state 1 and are
 * rebuilt from the stored snapshot when state 1 is entered. Clear empties the shared CustomConsole
 * buffer and destroys every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConsoleGUI : MonoBehaviour
{
    public GameObject txtElementPrefab;
    public Button btnDebug;
    public Button btnClear;
    /// <summary>
    /// ShowHideUIConsole indexes entries 0 and 1 directly, so the list needs at least two panels.
    /// </summary>
    public List<GameObject> panelList;
    public Transform ContentGrid;
    public Text txtLog;
    public Text txtErrors;
    public Text txtWarns;
    private List<Text> m_textList = new List<Text>();
    public bool IsDebug = true;
    private List<CustomConsole.Message> m_message = new List<CustomConsole.Message>();

    GUIStyle myGUIStyle = new GUIStyle();

    private static Color COLOR_SYSTEM = new Color(0.9f, 0.9f, 0.9f, 1f);
    private static Color COLOR_WARNING = new Color(0.9f, 0.9f, 0.4f, 1f);
    private static Color COLOR_ERROR = new Color(1f, 0.4f, 0.4f, 1f);


    private int m_AllLogCount = 0;
    private int m_ErrorCount = 0;
    private int m_WarnCount = 0;
    /// <summary>
    /// Latest snapshot received while the grid was not in state 1. It is null until the first such
    /// message, and FillGrid returns early on null.
    /// </summary>
    private Queue<CustomConsole.Message> m_lastMessage;
    /// <summary>
    /// True only for the duration of OnClickClear, so a message event delivered in that window does
    /// not refill rows that are being destroyed.
    /// </summary>
    private bool m_IsClearing;

    private void Awake()
    {
        // In a non-debug build the object destroys itself, and the return skips DontDestroyOnLoad.
        if (Debug.isDebugBuild == false)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// View state in the range 0..2, advanced only by ShowHideUIConsole.
    /// </summary>
    private int m_iter = 0;

    void Start()
    {
        Debug.Log("Console On Start!");
        btnDebug.onClick.AddListener(ShowHideUIConsole);
        btnClear.onClick.AddListener(OnClickClear);

        foreach (GameObject item in panelList)
        {
            item.SetActive(false);
        }
    }

    private void OnEnable()
    {
        EnableConsole();
    }

    private void OnDisable()
    {
        DisableConsole();
    }

    public void EnableConsole()
    {
        // With IsDebug false nothing is subscribed and CustomConsole stays off. DisableConsole
        // still unsubscribes, which is a no-op for a delegate that was never added.
        if (IsDebug == false)
        {
            return;
        }
        CustomConsole.OnMessageEvent += OnMessageRecieve;
        CustomConsole.EnableConsole();
    }

    public void DisableConsole()
    {
        CustomConsole.OnMessageEvent -= OnMessageRecieve;
        CustomConsole.DisableConsole();
    }

    void OnMessageRecieve(Queue<CustomConsole.Message> message)
    {
        // Outside state 1 the snapshot is only remembered, so hidden or second-panel states cost
        // no UI work.
        if (m_iter != 1)
        {
            m_lastMessage = message;
            return;
        }
        if (m_IsClearing)
        {
            return;
        }
        FillGrid(message);
    }

    /// <summary>
    /// Reuses existing rows: extra rows are hidden until needed again, missing rows are
    /// instantiated, so the row count only grows until a clear.
    /// </summary>
    private void FillGrid(Queue<CustomConsole.Message> message)
    {
        if (message == null) return;

        // Counters are recomputed from the whole snapshot on every call, not accumulated, because
        // each event carries the full buffer.
        m_AllLogCount = 0;
        m_ErrorCount = 0;
        m_WarnCount = 0;

        // Example: with 5 rows and a 2-message snapshot, rows 2..4 are hidden. With 3 rows and 5
        // messages, the next block instantiates rows 3 and 4.
        if (m_textList.Count > message.Count)
        {
            for (int i = message.Count; i < m_textList.Count; i++)
            {
                m_textList[i].gameObject.SetActive(false);
            }
        }

        if (m_textList.Count < message.Count)
        {
            for (int i = m_textList.Count; i < message.Count; i++)
            {
                GameObject element = Instantiate(txtElementPrefab);
                Text txt = element.GetComponent<Text>();
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position under the grid.
                element.transform.SetParent(ContentGrid, false);
                m_textList.Add(txt);
            }
        }

        int j = 0;
        foreach (CustomConsole.Message item in message)
        {
            m_textList[j].gameObject.SetActive(true);
            m_textList[j].text = item.Log.Trim();
            m_AllLogCount++;
            // Only Error and Warning get their own counters and colours. Log, Assert and Exception
            // use the system colour and count only toward the total.
            switch (item.Type)
            {
                case LogType.Error:
                    m_ErrorCount++;
                    m_textList[j].color = COLOR_ERROR;
                    break;
                case LogType.Warning:
                    m_WarnCount++;
                    m_textList[j].color = COLOR_WARNING;
                    break;
                default:
                    m_textList[j].color = COLOR_SYSTEM;
                    break;
            }

            j++;
        }

        UpdateTexts();
    }

    private void UpdateTexts()
    {
        if (txtErrors != null)
        {
            txtErrors.text = string.Format("Errors: {0}", m_ErrorCount);
        }
        if (txtLog != null)
        {
            txtLog.text = string.Format("Logs: {0}", m_AllLogCount);
        }
        if (txtWarns != null)
        {
            txtWarns.text = string.Format("Warns: {0}", m_WarnCount);
        }
    }

    private void ShowHideUIConsole()
    {
        Debug.Log("Console Show!");
        m_iter++;
        // The modulo wraps the state as 0→1→2→0.
        m_iter %= 3;

        if (m_iter == 0)
        {
            foreach (GameObject item in panelList)
            {
                item.SetActive(false);
            }
        }
        else if (m_iter == 1)
        {
            // Live messages were only stored while out of state 1, so the grid is rebuilt from the
            // last stored snapshot before its panel is shown.
            FillGrid(m_lastMessage);
            panelList[0].SetActive(true);
            panelList[1].SetActive(false);
        }
        else
        {
            panelList[0].SetActive(false);
            panelList[1].SetActive(true);
        }
    }

    private void OnClickClear()
    {
        m_IsClearing = true;
        CustomConsole.ClearConsole();
        m_AllLogCount = 0;
        m_ErrorCount = 0;
        m_WarnCount = 0;
        // Rows are destroyed rather than hidden, so the pool shrinks to zero. The null check skips
        // rows Unity has already destroyed.
        for (int i = 0; i < m_textList.Count; i++)
        {
            if (m_textList[i] == null)
            {
                continue;
            }
            Destroy(m_textList[i].gameObject);
        }
        m_textList.Clear();
        m_IsClearing = false;
        UpdateTexts();
    }

    private void OnDestroy()
    {
        btnDebug.onClick.RemoveAllListeners();
        btnClear.onClick.RemoveAllListeners();
        // Row objects are parented under ContentGrid but are destroyed explicitly here as well.
        for (int i = 0; i < m_textList.Count; i++)
        {
            Destroy(m_textList[i].gameObject);
        }
    }
}
