/*
 * Keeps the list of player profiles and reads and writes it, along with sound, cursor, full-screen
 * and intro settings, as users.xml in a per-product folder under the user's application data
 * directory. LoadXml runs as a coroutine at start-up: it fills the list, picks the active user
 * from a 1-based index, rebuilds the profile rows, and falls back to Add (the new-player window)
 * when there is no usable profile. The highlighted row (SelectedUser) is tracked apart from
 * ActiveUser until SetSelectedAsActive or SetActive copies one to the other. Every change to the
 * list ends in SaveXml, which rewrites the whole file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.IO;

[System.Serializable]
public class Players : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake.
    /// </summary>
    public static Players instance;
    /// <summary>
    /// Profiles in file order; a user's position plus one is what the "active" attribute stores.
    /// </summary>
    private List<UserInfoClass> List;
    /// <summary>
    /// The profile in use; SelectedUser is only the highlighted row in the profiles window.
    /// </summary>
    [DoNotSerialize] public UserInfoClass ActiveUser;
    [DoNotSerialize] public Color usercolor1, usercolor2;
    public GameObject UserInfo;
    public int UserCount;
    /// <summary>
    /// Set when Add was called while the main menu was inactive, so the new-player window was not
    /// shown.
    /// </summary>
    public bool lateAdd;
    /// <summary>
    /// Marker moved vertically to the row of the highlighted user by CreateList, UpdateSelect and
    /// UserClick.
    /// </summary>
    Transform select;
    UserInfoClass _selectedUser;

    public Players () {
        List = new List<UserInfoClass>();
    }

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        select = windowProfiles.instance.transform.FindChild("window/content/select");
    }

    public string slash
    {
        get { return LevelSerializer.slash; }
    }

    public IEnumerator LoadXml()
    {
        // Folder path is the ApplicationData folder, then company name, then product name, each
        // joined by LevelSerializer.slash.
        string appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + slash + LevelSerializer.companyName + slash + LevelSerializer.productName + slash;
        appdata.Replace("/", "\\");

        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;

        string filePath = appdata + @"users.xml";
        string result = string.Empty;

        // A path containing a URL scheme is fetched with WWW, and the coroutine waits until the
        // download finishes.
        if (filePath.Contains("://")) {
            WWW www = new WWW(filePath);
            yield return www;
            xml.LoadXml(www.text);
        } else if (File.Exists (filePath)) {
            try {
                xml.Load(filePath);
                XmlNode _users = xml.SelectSingleNode("UserList");
                // 1-based index of the active user; a value matching no user leaves ActiveUser
                // null.
                short act = XmlConvert.ToInt16 (_users.Attributes.GetNamedItem ("active").Value);
                // Optional attributes keep the current config values when they are absent.
                if (_users.Attributes.GetNamedItem ("vS") != null)
                    config.volSnd = XmlConvert.ToInt16 (_users.Attributes.GetNamedItem ("vS").Value);
                if (_users.Attributes.GetNamedItem ("vM") != null)
                    config.volMuz = XmlConvert.ToInt16 (_users.Attributes.GetNamedItem ("vM").Value);
                if (_users.Attributes.GetNamedItem ("vV") != null)
                    config.volVoi = XmlConvert.ToInt16 (_users.Attributes.GetNamedItem ("vV").Value);
                if (_users.Attributes.GetNamedItem("CustomCursor") != null)
                    config.CustomCursor = (_users.Attributes.GetNamedItem("CustomCursor").Value == "1") ? true : false;
                if (_users.Attributes.GetNamedItem("FullScreen") != null)
                    config.FullScreen = (_users.Attributes.GetNamedItem("FullScreen").Value == "1") ? true : false;
                if (_users.Attributes.GetNamedItem("showIntro") != null)
                    config.showIntro = (_users.Attributes.GetNamedItem("showIntro").Value == "1") ? true : false;
                ActiveUser = null;
                int counter = 1;
                foreach (XmlNode _userInfo in _users.SelectNodes("user")) {
                    string filename = _userInfo.Attributes.GetNamedItem("filename").Value;
                    UserInfoClass user = new UserInfoClass(_userInfo.InnerText, filename);
                    List.Add(user);
                    // Example: active="2" with three user nodes makes the second user active.
                    if (act == counter)
                        ActiveUser = user;
                    counter++;
                }
                // If no index matched but at least one user was read (counter > 1), the first user
                // becomes active; an empty list starts the new-player flow.
                if (ActiveUser != null) {
                    CreateList();
                } else if (counter > 1)
                {
                    ActiveUser = List [0];
                    CreateList ();
                } else {
                    UserCount = 0;
                    Add ();
                }
            } catch (System.Exception) {
                StartCoroutine(UserSettings.instance.ShowNotification());
                UserCount = 0;
                Add ();
            }
        } else {
            UserCount = 0;
            Add ();
        }

        // Runs after every branch, so the config defaults apply when there is no file.
        windowOptions.instance.fullScreen(config.FullScreen);

        SelectedUser = ActiveUser;
        SetMainMenuUserName();

        UserSettings.instance.Load();
    }

    public void SaveXml()
    {
        string appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + slash + LevelSerializer.companyName + slash + LevelSerializer.productName + slash;
        appdata.Replace("/", "\\");

        string filepath = appdata + "users.xml";

        XmlDocument xml = new XmlDocument();

        xml.AppendChild(xml.CreateXmlDeclaration("1.0", "utf-8", string.Empty));

        XmlNode _userList = xml.CreateElement("UserList");
        xml.AppendChild(_userList);

        XmlAttribute act = xml.CreateAttribute("active");
        // Stays "-1" when ActiveUser is not in the list, for example when it is null.
        act.Value = "-1";

        XmlAttribute volM = xml.CreateAttribute ("vM");
        volM.Value = config.volMuz.ToString();
        XmlAttribute volS = xml.CreateAttribute ("vS");
        volS.Value = config.volSnd.ToString();
        XmlAttribute volV = xml.CreateAttribute ("vV");
        volV.Value = config.volVoi.ToString();

        XmlAttribute _customCursor = xml.CreateAttribute("CustomCursor");
        _customCursor.Value = (config.CustomCursor) ? "1" : "0";
        XmlAttribute _fullScreen = xml.CreateAttribute("FullScreen");
        _fullScreen.Value = (config.FullScreen) ? "1" : "0";
        XmlAttribute _showIntro = xml.CreateAttribute("showIntro");
        _showIntro.Value = (config.showIntro) ? "1" : "0";

        // 1-based to match how LoadXml reads "active".
        int counter = 1;
        foreach (UserInfoClass user in List)
        {
            XmlNode _userInfo = xml.CreateElement("user");
            _userInfo.InnerText = user.name;
            XmlAttribute _filename = xml.CreateAttribute("filename");
            _filename.Value = user.filename;
            _userInfo.Attributes.Append(_filename);
            _userList.AppendChild(_userInfo);

            if (ActiveUser == user)
                act.Value = counter.ToString();

            counter++;
        }

        // The attributes are appended after the loop so that "active" holds its final value.
        _userList.Attributes.Append(act);

        _userList.Attributes.Append(volS);
        _userList.Attributes.Append(volM);
        _userList.Attributes.Append(volV);

        _userList.Attributes.Append(_customCursor);
        _userList.Attributes.Append(_fullScreen);

        _userList.Attributes.Append(_showIntro);
        // Creates the folder on first save so Save does not fail on a missing directory.
        if (!File.Exists (filepath))
            Directory.GetParent(filepath).Create();
        xml.Save(filepath);
    }

    public UserInfoClass SelectedUser {
        get { return _selectedUser; }
        set { _selectedUser = value; }
    }

    public void CreateList()
    {
        // Rebuilds all rows from scratch under the profiles window's List node.
        Transform _select = windowProfiles.instance.transform.FindChild("window/content/List");

        foreach (Transform ob in _select.transform)
            Destroy(ob.gameObject);
        int i = 0;
        foreach (UserInfoClass user in List)
        {
            GameObject _ob = Instantiate(UserInfo) as GameObject;
            user.ob = _ob;
            _ob.transform.parent = _select;
            // Rows are stacked 40 units apart going down, so the third user (i = 2) sits at y =
            // -80.
            _ob.transform.localPosition = new Vector3(0, -i * 40, 0);
            _ob.transform.localScale = new Vector3(1, 1, 1);
            tk2dTextMesh _tk2dtextmesh = _ob.transform.FindChild("t").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
            _tk2dtextmesh.text = user.name;
            // Needs ActiveUser to be non-null and in List; its ob was set earlier in this same
            // loop.
            if (ActiveUser.ob == user.ob)
            {
                select.position = new Vector3(select.position.x, _ob.transform.position.y, select.position.z);
                _tk2dtextmesh.color = new Color();
                // The active row uses usercolor1 and the others use usercolor2, and the marker
                // moves to the active row.
                _tk2dtextmesh.color = usercolor1;
                select.position = new Vector3(select.position.x, user.ob.transform.position.y, select.position.z);
                windowTableOfRecords.instance.SetCurrentRecord();
            }
            else
                _tk2dtextmesh.color = usercolor2;
            _tk2dtextmesh.Commit();
            ((clickable)_ob.transform.FindChild("box").GetComponent(typeof(clickable))).OnClick = UserClick;
            i++;
        }
        // Equals the number of rows built, which is the list's count.
        UserCount = i;
    }

    public void UpdateSelect (){
        SelectedUser = ActiveUser;
        // Needs the active user's row to exist, so CreateList must have run first.
        select.position = new Vector3(select.position.x, SelectedUser.ob.transform.position.y, select.position.z);
    }

    public void UserClick(GameObject ob)
    {
        // Finds the user by the text shown in the row's "t" child; the loop does not break, so
        // with duplicate names the last match wins.
        string name = ((tk2dTextMesh)ob.transform.parent.FindChild("t").GetComponent(typeof(tk2dTextMesh))).text;
        foreach (UserInfoClass user in List)
        {
            if (user.name == name)
            {
                SelectedUser = user;
                select.position = new Vector3(select.position.x, user.ob.transform.position.y, select.position.z);
            }
        }
    }

    public void Add()
    {
        // When the menu is hidden, the request is only recorded in lateAdd.
        if (!MenuController.instance.gameObject.activeSelf) {
            lateAdd = true;
            return;
        }
        lateAdd = false;
        windowNewPlayer.instance.Show();
    }

    public void AddNew(string name)
    {
        // The new user gets a random save filename, becomes both active and selected, and the list
        // is rebuilt and saved.
        UserCount++;
        UserInfoClass user = new UserInfoClass(name);
        List.Add(user);
        SetActive(name);
        SaveXml();
    }

    public void SetCheater(bool on) {
        config.cheater = on;
        config.cheatmode = on;
    }

    public void Delete()
    {
        // A request is refused while fewer than two profiles remain.
        if (UserCount < 2)
        {
            print("Нельзя удалить последнего");
        }
        else
        {
            string appdata = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + slash + LevelSerializer.companyName + slash + LevelSerializer.productName + slash;
            appdata.Replace("/", "\\");
            // Removes the selected user's save file and entry, then makes the first remaining user
            // active and selected.
            string file = appdata + SelectedUser.filename;
            if (File.Exists(file))
                File.Delete(file);
            List.Remove(SelectedUser);
            ActiveUser = List[0];
            SelectedUser = ActiveUser;
            CreateList();
            SaveXml();
        }
    }

    public bool AlreadyExist(string s)
    {
        foreach (UserInfoClass user in List)
        {
            // The name check ignores case, while UserClick and SetActive compare names exactly.
            if (user.name.ToUpper() == s.ToUpper())
            {
                print("Такой игрок уже существует");
                iUI.instance.ShowNotification ("UI.AlreadyExist");
                return true;
            }
        }
        return false;
    }

    public void SetSelectedAsActive()
    {
        ActiveUser = SelectedUser;
        CreateList();
        SaveXml();
    }

    public void SetMainMenuUserName()
    {
        // Shows an empty name when there is no active user.
        MenuController.instance.SetUserName(ActiveUser == null ? string.Empty : ActiveUser.name);
    }

    public void SetActive(string s)
    {
        foreach (UserInfoClass user in List)
        {
            // Compares names exactly; with no match, ActiveUser and SelectedUser stay unchanged,
            // but the list is still rebuilt.
            if (user.name == s)
            {
                SelectedUser = user;
                ActiveUser = user;
                break;
            }
        }
        CreateList();
    }
}


/// <summary>
/// One profile: the display name, the save file name relative to the app data folder, and its
/// current row object in the profiles window.
/// </summary>
[System.Serializable]
public class UserInfoClass
{
    public string name;
    public string filename;
    public GameObject ob;

    public UserInfoClass (string userName)
    {
        name = userName;
        // New profiles get a generated name shaped like "savegame_" followed by 10 digits, three
        // groups of 5 digits and 15 digits, joined by dashes.
        filename = "savegame_" + guid();
    }

    public UserInfoClass(string userName, string fileName)
    {
        name = userName;
        filename = fileName;
    }

    /// <summary>
    /// The integer Random.Range returns 10000 to 99998, so each block is five digits.
    /// </summary>
    private string s4() { return Mathf.Floor(Random.Range(10000, 99999)).ToString(); }

    private string guid()
    {
        return s4() + s4() + "-" + s4() + "-" + s4() + "-" +
            s4() + "-" + s4() + s4() + s4();
    }
}
