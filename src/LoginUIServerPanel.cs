/*
 * Drives the login server picker. Show first makes sure ServerManger's server model is loaded,
 * fetching it behind a loading bar if needed. It then builds a column of area buttons once and
 * selects one. Choosing an area rebuilds a grid of server buttons for that area. Choosing a server
 * stores it as ServerManger.currentServer and refreshes the login input panel. _allAreaBtts also
 * marks whether the areas were already built, and _cArea holds the area whose servers are on
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Syrivel;
using Syrivel.Utils;
using UnityEngine.UI;

public class LoginUIServerPanel : MonoBehaviour {
    /// <summary>
    /// Backing field for instance; each Awake overwrites it, so the panel that woke last is the one
    /// reachable.
    /// </summary>
    static LoginUIServerPanel _instance;
    public GameObject panelRoot;

    public GameObject loadBar;

    public LoginUIAreaBtt areaBttPre;
    public GameObject areaRoot;
    public float areaHeightUnit;

    [Header("服务器列表", order = 1), Space(10, order = 0)]
    public GameObject serverListRoot;
    public LoginUIServerBtt serverBttPre;
    public float serverBttHeight;
    public float serverBttWidth;
    public Vector2 serverBttOffset;
    /// <summary>
    /// Columns in the server grid; InitServerList divides by it and takes it modulo, so it must be
    /// above zero.
    /// </summary>
    public int serverCountPerRow = 3;

    /// <summary>
    /// Server buttons currently shown for _cArea; they are destroyed and refilled on every area
    /// change.
    /// </summary>
    List<LoginUIServerBtt> _allServerBtts = new List<LoginUIServerBtt>();
    /// <summary>
    /// Null until the first InitAreaList; Show takes that null to mean the area buttons still have
    /// to be built.
    /// </summary>
    List<LoginUIAreaBtt> _allAreaBtts;
    AreaEntity _cArea;

    public string loadErrorTipKey = "login.servers.loaderror"; 

    public static LoginUIServerPanel instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OnSelectArea(AreaEntity area)
    {
        // Compared by reference, so selecting the area already shown does not rebuild its server
        // grid.
        if (_cArea != area)
        {
            _cArea = area;
            InitServerList();
        }
    }

    public void OnSelectServer(ServerEntity server)
    {
        ServerManger.instance.currentServer = server;
        GameLogin.instance.inputPanel.RefreshServerShow();
    }

    /// <summary>
    /// Preselects the current area's num, else the model's best area num, else 0. The first button
    /// with a matching num is selected. If none matches, the first button is selected, so with any
    /// area present one is selected.
    /// </summary>
    void InitAreaList()
    {
        _allAreaBtts = new List<LoginUIAreaBtt>();
        int selectedAreaNum = 0;
        if (ServerManger.instance.currentArea != null)
        {
            selectedAreaNum = ServerManger.instance.currentArea.num;
        }
        else
        {
            AreaEntity bestArea = ServerManger.instance.serverUrlsModel.getBestArea();
            if (bestArea != null)
                selectedAreaNum = bestArea.num;
        }
        LoginUIAreaBtt selectedBtt = null;
        for (int j = 0; j < ServerManger.instance.serverUrlsModel.areas.Count; j++)
        {
            LoginUIAreaBtt newArea = GameObject.Instantiate(areaBttPre);
            newArea.Init(ServerManger.instance.serverUrlsModel.areas[j]);
            newArea.transform.SetParent(areaRoot.transform);
            newArea.transform.localScale = Vector3.one;
            RectTransform newAreaRect = newArea.GetComponent<RectTransform>();
            // Areas stack downward by areaHeightUnit: with a unit of 40, area 2 sits at y = -80.
            newAreaRect.anchoredPosition = new Vector2(0, -j * areaHeightUnit);
            _allAreaBtts.Add(newArea);
            if (selectedBtt == null && selectedAreaNum == ServerManger.instance.serverUrlsModel.areas[j].num)
            {
                selectedBtt = newArea;
            }
        }
        if (selectedBtt == null && _allAreaBtts.Count > 0)
            selectedBtt = _allAreaBtts[0];
        if (selectedBtt != null)
            selectedBtt.Select();
    }

    void InitServerList()
    {
        for (int i = 0; i < _allServerBtts.Count; i++)
        {
            Destroy(_allServerBtts[i].gameObject);
        }
        _allServerBtts.Clear();

        for (int j = 0; j < ServerManger.instance.serverUrlsModel.servers.Count; j++)
        {
            if (ServerManger.instance.serverUrlsModel.servers[j].areaNum == _cArea.num)
            {
                LoginUIServerBtt newServer = GameObject.Instantiate(serverBttPre);
                newServer.Init(ServerManger.instance.serverUrlsModel.servers[j]);
                newServer.transform.SetParent(serverListRoot.transform);
                newServer.transform.localScale = Vector3.one;
                // The count before Add is this button's index. With 3 per row, the fifth server
                // (index 4) lands in row 1, column 1: x = serverBttWidth + offset.x, y =
                // -(serverBttHeight + offset.y).
                int rowIndex = _allServerBtts.Count / serverCountPerRow;
                int colIndex = _allServerBtts.Count % serverCountPerRow;
                float posX = colIndex * serverBttWidth + serverBttOffset.x;
                float posY = rowIndex * serverBttHeight + serverBttOffset.y;
                RectTransform newServerRect = newServer.GetComponent<RectTransform>();
                newServerRect.anchoredPosition = new Vector2(posX, -posY);
                _allServerBtts.Add(newServer);

                // The current server is matched by serverName, not by reference. Its button is
                // highlighted and stored as LoginUIServerBtt.currentBtt.
                if (ServerManger.instance.serverUrlsModel.servers[j] != null && ServerManger.instance.currentServer != null && ServerManger.instance.currentServer.serverName == ServerManger.instance.serverUrlsModel.servers[j].serverName)
                {
                    newServer.SelectShow(true);
                    LoginUIServerBtt.currentBtt = newServer;
                }
            }
        }
        RectTransform listRect = serverListRoot.GetComponent<RectTransform>();
        Vector2 size = listRect.sizeDelta;
        // Sizes the content to whole rows: 5 servers at 3 per row give ceil(5/3) = 2 rows, so
        // height = 2 * serverBttHeight + offset.y.
        size.y = Mathf.CeilToInt(_allServerBtts.Count / (float)serverCountPerRow) * serverBttHeight + serverBttOffset.y;
        listRect.sizeDelta = size;
    }

    public void Show(bool value)
    {
        // Without a server model nothing is shown; the model is requested, and on success
        // OnFinishLoad calls Show(true) whatever value was passed here.
        if (ServerManger.instance.serverUrlsModel != null)
        {
            panelRoot.SetActive(value);
            if (value)
            {
                if (_allAreaBtts == null)
                {
                    InitAreaList();
                }
                else
                {
                    // On later shows, re-selects the area button that matches
                    // ServerManger.currentArea, if one is set. Relies on _cArea having been set
                    // by the first show.
                    AreaEntity currentArea = ServerManger.instance.currentArea;
                    int num = currentArea != null ? currentArea.num : _cArea.num;
                    if (_cArea.num != num)
                    {
                        for (int j = 0; j < _allAreaBtts.Count; j++)
                        {
                            if (_allAreaBtts[j].areaEntity.num == num)
                            {
                                _allAreaBtts[j].Select();
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            loadBar.SetActive(true);
            ServerManger.instance.GetServerUrls(OnFinishLoad);
        }
    }

    /// <summary>
    /// Callback of GetServerUrls. It hides the loading bar. On success it reruns Show(true), which
    /// now finds the model set; on failure it shows the loadErrorTipKey message without opening the
    /// panel.
    /// </summary>
    void OnFinishLoad(bool value)
    {
        loadBar.SetActive(false);
        if (value)
        {
            Show(true);
        }
        else
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(loadErrorTipKey));
        }
    }
}
