/*
 * Runs an in-game level builder. Palette buttons spawn target objects under TargetParent, and each
 * new target follows the mouse until the button is released. The selected target blinks its
 * outline, and the change panel and arrow keys can move, scale, rotate, relabel, copy or destroy
 * it. The layout round-trips through a one-line comma-separated text file in the MissionData
 * folder. Pointer callbacks only record state (press timer, dragged object, selected object, held
 * panel button), and Update applies that state every frame.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CreateMissionManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the most recently awakened instance, set in Awake.
    /// </summary>
    public static CreateMissionManager _inst;

    public GameObject TargetParent;
    public GameObject Btn_New;
    public GameObject Btn_Load;
    public GameObject Btn_Save;

    public GameObject Grid_Mission;
    public GameObject Prefab_Mission;

    public Image Img_Floor;
    public Image Img_Wall;
    public Image Img_Ceiling;

    public GameObject Img_Wall_OnOff;
    public GameObject Img_Ceiling_OnOff;
    /// <summary>
    /// Wall and Ceiling are saved as 1 or 0 in the second and third fields of the save line and
    /// always match whether Img_Wall and Img_Ceiling are shown.
    /// </summary>
    public bool Wall;
    public bool Ceiling;

    public GameObject ChangePanel;
    public InputField ChangePanel_Input;
    /// <summary>
    /// Indices 0 to 5 are hold-to-scale buttons read in Update; indices 6 to 12 are click actions
    /// read by ChangeBtnClick, so the list needs at least 13 entries.
    /// </summary>
    public List<GameObject> ChangePanelBtn = new List<GameObject>();

    public InputField MissionName_Input;
    public Text Message;

    public Text Text_CannonNumber;
    public InputField Input_CannonNumber;

    /// <summary>
    /// Palette prefabs; a placed target's GameObject name is its 1-based index in this list, which
    /// is how a saved line picks the prefab to clone and how a long press sets MoushTargetType.
    /// </summary>
    public List<GameObject> TargetPrefabList = new List<GameObject>();

    private StreamWriter writer;
    private StreamReader reader;

    public GameObject PressBtn;

    /// <summary>
    /// Holds the last string built by GameObjectToData.
    /// </summary>
    public string BasicContent;
    /// <summary>
    /// Nonzero while a target is being dragged; it holds the dragged object's 1-based palette index
    /// and gates the mouse-follow step in Update.
    /// </summary>
    public int MoushTargetType = 0;
    public GameObject MoushTargetGa;
    /// <summary>
    /// The selected target, which the change panel, arrow keys and outline blink act on; null when
    /// nothing is selected.
    /// </summary>
    public GameObject LastTargetGa;

    /// <summary>
    /// Seconds the current target press has lasted: set to 0 on press and to -1 on release, so
    /// Update only counts while a press is live.
    /// </summary>
    private float press_time;
    private GameObject press_ga;
    private bool TouchOld;
    /// <summary>
    /// Cool-down in seconds started by every drop or selection; while it is positive, target
    /// releases are ignored and a long press cannot start a drag.
    /// </summary>
    private float protect_time;
    /// <summary>
    /// Outline blink state: 0 starts a tween to yellow, 1 waits for the running tween, 2 starts a
    /// tween back to red.
    /// </summary>
    private int outline_step;
    void Awake()
    {
        _inst = this;
    }

    void Start()
    {
        EventTriggerListener.Get(Btn_New.gameObject).onClick = Mission_BtnClick;
        EventTriggerListener.Get(Btn_Load.gameObject).onClick = Mission_BtnClick;
        EventTriggerListener.Get(Btn_Save.gameObject).onClick = Mission_BtnClick;
        Reset();

        EventTriggerListener.Get(Img_Wall_OnOff.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(Img_Ceiling_OnOff.gameObject).onClick = BtnClick;

        for (int i = 0; i < TargetPrefabList.Count; i++)
        {
            EventTriggerListener.Get(TargetPrefabList[i].gameObject).onDown = TargetPrefabListBtnDown;
            EventTriggerListener.Get(TargetPrefabList[i].gameObject).onUp = TargetPrefabListBtnUp;
        }

        for (int i = 0; i < ChangePanelBtn.Count; i++)
        {
            // The first six panel buttons act while held, so down starts the hold and both up and
            // pointer exit end it.
            if(i< 6)
            {
                EventTriggerListener.Get(ChangePanelBtn[i].gameObject).onDown = ChangeBtnDown;
                EventTriggerListener.Get(ChangePanelBtn[i].gameObject).onUp = ChangeBtnCancel;
                EventTriggerListener.Get(ChangePanelBtn[i].gameObject).onExit = ChangeBtnCancel;
            }
            else
            {
                EventTriggerListener.Get(ChangePanelBtn[i].gameObject).onClick = ChangeBtnClick;          

            }

        }     
    }

    private void ChangeBtnCancel(GameObject ga)
    {
        PressBtn = null;
    }

    private void ChangeBtnDown(GameObject ga)
    {
        PressBtn = ga;
    }

    /// <summary>
    /// Every branch works on LastTargetGa, which is non-null whenever the panel is clickable
    /// because Update shows the panel only while a target is selected. Copies are placed at local
    /// position (-777, 230, 0) with the same press handlers as loaded targets, so they can be
    /// selected and dragged at once.
    /// </summary>
    private void ChangeBtnClick(GameObject ga)
    {
        if (ga == ChangePanelBtn[6]) //复制
        {
            GameObject NewGa = Instantiate(LastTargetGa);

            NewGa.name = LastTargetGa.name;
            NewGa.transform.SetParent(LastTargetGa.transform.parent);
            NewGa.transform.localScale = LastTargetGa.transform.localScale;
            NewGa.transform.localEulerAngles = LastTargetGa.transform.localEulerAngles;
            NewGa.transform.localPosition = new Vector3(-777, 230, 0);
            EventTriggerListener.Get(NewGa.gameObject).onDown = TargetClickDown;
            EventTriggerListener.Get(NewGa.gameObject).onUp = TargetClickUp;
        }
        else if (ga == ChangePanelBtn[7])
        {
            // Rotation adds to the z Euler angle, e.g. four 45-degree clicks starting from 0 end
            // at 180.
            LastTargetGa.transform.localEulerAngles += new Vector3(0, 0, 45);
        }

        else if (ga == ChangePanelBtn[8])
        {
            LastTargetGa.transform.localEulerAngles += new Vector3(0, 0, 90);
        }

        else if (ga == ChangePanelBtn[9])
        {
            LastTargetGa.transform.localEulerAngles += new Vector3(0, 0, 180);
        }

        else if (ga == ChangePanelBtn[10])
        {
            // The label is saved as a field between underscores in a comma-separated line, so it
            // must not contain commas or underscores or the fields shift on load.
            LastTargetGa.GetComponentInChildren<Text>().text = ChangePanel_Input.text;
        }
        else if (ga == ChangePanelBtn[11]) //复制（竖向）
        {
            GameObject NewGa = Instantiate(LastTargetGa);

            NewGa.name = LastTargetGa.name;
            NewGa.transform.SetParent(LastTargetGa.transform.parent);
            NewGa.transform.localScale = new Vector3(LastTargetGa.transform.localScale.y, LastTargetGa.transform.localScale.z, LastTargetGa.transform.localScale.z);
            NewGa.transform.localEulerAngles = LastTargetGa.transform.localEulerAngles + new Vector3(0, 0, 90);
            NewGa.transform.localPosition = new Vector3(-777, 230, 0);
            EventTriggerListener.Get(NewGa.gameObject).onDown = TargetClickDown;
            EventTriggerListener.Get(NewGa.gameObject).onUp = TargetClickUp;
        }
        else if (ga == ChangePanelBtn[12]) //销毁
        {
            // Clearing the reference right away hides the change panel on the next Update, since
            // Destroy only takes effect at the end of the frame.
            Destroy(LastTargetGa);
            LastTargetGa = null;
        }      
    }

    /// <summary>
    /// Unity also calls a method named Reset when the component is reset in the editor; Start calls
    /// it to begin with wall and ceiling shown and nothing dragged.
    /// </summary>
    void Reset()
    {
        Wall = true;
        Ceiling = true;
        Img_Wall.enabled = Wall;
        Img_Ceiling.enabled = Ceiling;
        MoushTargetType = 0;
    }

    void Mission_BtnClick(GameObject ga)
    {
        if (ga == Btn_New.gameObject)
        {
            // New clears the placed targets and the mission list and resets the name and cannon
            // count, while the wall and ceiling toggles keep their current state.
            ClearChild(TargetParent);
            ClearChild(Grid_Mission);
            MissionName_Input.text = string.Empty;
            Input_CannonNumber.text = 0.ToString();

        }
        else if (ga == Btn_Load.gameObject)
        {
            ClearChild(Grid_Mission);

            // Every .txt file in MissionData and its subfolders becomes a button named by its path
            // relative to that folder without the extension, e.g. Level1.txt becomes Level1, which
            // ReadTxt turns back into the same path.
            string path = Application.dataPath + "/MissionData/";
            string[] files = Directory.GetFiles(path, "*.txt", SearchOption.AllDirectories);

            if (files.Length <= 0)
            {
                Message.text = "不存在任何关卡数据";
                Message.color = new Color(1, 1, 0, 1);
                // The notice shows in yellow, then after a three-second delay fades to transparent
                // over one second; the save notices below use the same effect.
                Message.DOColor(new Color(1, 1, 1, 0), 1).SetDelay(3);
                return;
            }

            for (int i = 0; i < files.Length; i++)
            {
                string name = files[i];
                name = name.Replace(Application.dataPath, "Assets");
                name = name.Replace("Assets/MissionData/", string.Empty);
                name = name.Replace(".txt", string.Empty);

                GameObject newMissionGa = Instantiate(Prefab_Mission);
                newMissionGa.SetActive(true);
                newMissionGa.transform.SetParent(Grid_Mission.transform);
                newMissionGa.transform.localPosition = Vector3.zero;
                newMissionGa.transform.localScale = Vector3.one;
                newMissionGa.GetComponentInChildren<Text>().text = name;

                EventTriggerListener.Get(newMissionGa.gameObject).onClick = MissionBtnClick;
            }
        }
        else if (ga == Btn_Save.gameObject)
        {

            // Saving without a name is refused; a name that already exists is overwritten by
            // WriteIntoTxt.
            if (string.IsNullOrEmpty(MissionName_Input.text))
            {
                Message.text = "未输入关卡名称";
                Message.color = new Color(1, 1, 0, 1);
                Message.DOColor(new Color(1, 1, 1, 0), 1).SetDelay(3);
                return;
            }

            WriteIntoTxt(MissionName_Input.text, GameObjectToData());

            Message.text = "保存成功";
            Message.color = new Color(1, 1, 0, 1);
            Message.DOColor(new Color(1, 1, 1, 0), 1).SetDelay(3);
        }
    }

    /// <summary>
    /// GetComponentsInChildren walks all active descendants, not just direct children, and the root
    /// itself is skipped. Destroy is deferred to the end of the frame, so the children still exist
    /// for the rest of the current call.
    /// </summary>
    void ClearChild(GameObject ga)
    {
        var childs = ga.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i] != ga.transform)
            {
                Destroy(childs[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Loads the chosen mission first, then removes the whole mission list, including the clicked
    /// button.
    /// </summary>
    void MissionBtnClick(GameObject ga)
    {
        ReadTxt(ga.GetComponentInChildren<Text>().text);
        ClearChild(Grid_Mission);
    }

    /// <summary>
    /// FileInfo.CreateText creates or truncates the file and writes UTF-8; the MissionData folder
    /// must already exist.
    /// </summary>
    public void WriteIntoTxt(string MissionName, string MissionContent)
    {
        FileInfo fi = new FileInfo(Application.dataPath + "/MissionData/" + MissionName + ".txt");
        writer = fi.CreateText();

        writer.WriteLine(MissionContent);

        writer.Flush();
        writer.Dispose();
        writer.Close();
    }

     /// <summary>
     /// Each line goes to DataToGameObject, which clears TargetParent first, so if there are
     /// several lines only the last one's targets remain; WriteIntoTxt writes a single line. The
     /// name and the success notice are set only if the file has at least one line.
     /// </summary>
     void ReadTxt(string MissionName)
    {
        reader = new StreamReader(Application.dataPath + "/MissionData/" + MissionName + ".txt", System.Text.Encoding.UTF8);

        string input;
        try
        {
            while ((input = reader.ReadLine()) != null)
            {
                MissionName_Input.text = MissionName;
                Message.text = "读取成功";
                Message.color = new Color(1, 1, 0, 1);
                Message.DOColor(new Color(1, 1, 1, 0), 1).SetDelay(3);

                 DataToGameObject(input);
            }
        }
        finally
        {
            reader.Dispose();
            reader.Close();
        }
    }

     /// <summary>
     /// Toggles the wall or ceiling flag and shows or hides the matching image.
     /// </summary>
     void BtnClick(GameObject ga)
    {
        if (ga == Img_Wall_OnOff.gameObject)
        {
            Wall = !Wall;
            Img_Wall.enabled = Wall;
        }
        else if (ga == Img_Ceiling_OnOff.gameObject)
        {
            Ceiling = !Ceiling;
            Img_Ceiling.enabled = Ceiling;
        }

    }

    /// <summary>
    /// Builds the save line: a leading 1, the wall and ceiling flags, the cannon count text, then
    /// one name_label_x_y_scaleX_scaleY_rotationZ field per target. Floats use the invariant
    /// culture, so the decimal point is always '.', matching DataToGameObject. Example: wall on,
    /// ceiling off, 3 cannons and one palette-2 target labelled 1 at (10.5, -20), scale 1, rotated
    /// 90 gives 1,1,0,3,2_1_10.5_-20_1_1_90.
    /// </summary>
    public string GameObjectToData()
    {
        string completed = string.Empty;
        completed = 1.ToString();
        completed += "," + (Wall == true ? 1 : 0);
        completed += "," + (Ceiling == true ? 1 : 0);
        // The count comes from Text_CannonNumber, which Update copies from Input_CannonNumber
        // every frame.
        completed += "," + Text_CannonNumber.text;


        Transform[] childs = TargetParent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++)
        {
            // Label objects carry a Text component and are skipped. The search is recursive, so
            // every other non-Text descendant of TargetParent is written as a target and must have
            // a child named Text.
            if (childs[i] != TargetParent.transform && !childs[i].GetComponent<Text>())
            {
                completed += ",";

                completed += childs[i].name;
                completed += "_" + childs[i].Find("Text").GetComponent<Text>().text;
                completed += "_" + childs[i].localPosition.x.ToString(CultureInfo.InvariantCulture);
                completed += "_" + childs[i].localPosition.y.ToString(CultureInfo.InvariantCulture);
                completed += "_" + childs[i].localScale.x.ToString(CultureInfo.InvariantCulture);
                completed += "_" + childs[i].localScale.y.ToString(CultureInfo.InvariantCulture);
                completed += "_" + childs[i].localEulerAngles.z.ToString(CultureInfo.InvariantCulture);
            }
        }

        BasicContent = completed;

        return completed;
    }

    /// <summary>
    /// Reads the layout written by GameObjectToData. Field 0 is not read, fields 1 and 2 are the
    /// wall and ceiling flags (any value other than 1 means off), field 3 is the cannon count, and
    /// fields 4 onward each hold one target.
    /// </summary>
    private void DataToGameObject(string content)
    {

        ClearChild(TargetParent);
        string[] objects = content.Split(',');

        if (objects[1].Equals("1"))
        {
            Wall = true;
        }
        else
        {
            Wall = false;
        }
        Img_Wall.enabled = Wall;

        if (objects[2].Equals("1"))
        {
            Ceiling = true;
        }
        else
        {
            Ceiling = false;
        }
        Img_Ceiling.enabled = Ceiling;

        Input_CannonNumber.text = objects[3];
        for (int i = 4; i < objects.Length; i++)
        {
            string[] Ga = objects[i].Split('_');
            // The name field is the 1-based palette index, so name 2 clones TargetPrefabList[1];
            // the z scale comes from that prefab because only x and y are saved.
            GameObject NewGa = Instantiate(TargetPrefabList[int.Parse(Ga[0]) - 1]);
            NewGa.transform.SetParent(TargetParent.transform);
            NewGa.name = Ga[0];
            NewGa.transform.localPosition = new Vector3(float.Parse(Ga[2], CultureInfo.InvariantCulture), float.Parse(Ga[3], CultureInfo.InvariantCulture), 0);
            NewGa.transform.localScale = new Vector3(float.Parse(Ga[4], CultureInfo.InvariantCulture), float.Parse(Ga[5], CultureInfo.InvariantCulture), TargetPrefabList[int.Parse(Ga[0]) - 1].transform.localScale.z);
            NewGa.transform.localEulerAngles = new Vector3(0, 0, float.Parse(Ga[6], CultureInfo.InvariantCulture));
            NewGa.transform.Find("Text").GetComponent<Text>().text = Ga[1];

            // The label is counter-scaled and counter-rotated so it keeps its size and stays
            // upright, e.g. a parent scale of (2, 0.5) gives the label (0.5, 2); Update repeats
            // this for the selected target.
            var text = NewGa.transform.GetComponentInChildren<Text>().transform;
            text.localScale = new Vector3(1 / NewGa.transform.localScale.x, 1 / NewGa.transform.localScale.y, 1);
            text.localEulerAngles = new Vector3(0, 0, -NewGa.transform.localEulerAngles.z);

            // Loaded targets get the same handlers as dropped ones, so a short press selects them
            // and a long press drags them.
            EventTriggerListener.Get(NewGa.gameObject).onDown = TargetClickDown;
            EventTriggerListener.Get(NewGa.gameObject).onUp = TargetClickUp;
        }
    }

    /// <summary>
    /// Ends a palette drag: the object stays where the mouse left it and becomes the selected
    /// target with an outline, and the panel input shows its label. It also restarts the outline
    /// blink and starts the 0.5-second protect_time cool-down. MoushTargetGa must have been set by
    /// TargetPrefabListBtnDown.
    /// </summary>
    void TargetPrefabListBtnUp(GameObject ga)
    {
        LastTargetGa = MoushTargetGa;

        LastTargetGa.AddComponent<Outline>().effectDistance = new Vector2(1, -1);
        ChangePanel_Input.text = LastTargetGa.transform.GetComponentInChildren<Text>().text;

        EventTriggerListener.Get(MoushTargetGa.gameObject).onDown = TargetClickDown;
        EventTriggerListener.Get(MoushTargetGa.gameObject).onUp = TargetClickUp;
        MoushTargetGa = null;
        MoushTargetType = 0;

        protect_time = 0.5f;
        outline_step = 0;
    }


    /// <summary>
    /// Starts a palette drag unless one is already running. It deselects the current target, clones
    /// the matching prefab at TargetParent's local origin, and names the clone by its 1-based
    /// index.
    /// </summary>
    void TargetPrefabListBtnDown(GameObject ga)
    {
        if (MoushTargetGa != null)
        {
            return;
        }
        for (int i = 0; i < TargetPrefabList.Count; i++)
        {
            if (ga == TargetPrefabList[i].gameObject)
            {
                if (LastTargetGa != null)
                {
                    Destroy(LastTargetGa.GetComponent<Outline>());
                    LastTargetGa = null;
                }

                MoushTargetType = i+1;
                MoushTargetGa = Instantiate(TargetPrefabList[i].gameObject);
                MoushTargetGa.transform.SetParent(TargetParent.transform);
                MoushTargetGa.transform.localScale = TargetPrefabList[i].transform.localScale;
                MoushTargetGa.transform.localPosition = Vector3.zero;
                MoushTargetGa.name = MoushTargetType.ToString();
                MoushTargetGa.GetComponent<Button>().onClick.RemoveAllListeners();
                // Palette types 5, 6 and 7 keep the prefab's own label and all others start at 1;
                // continue only moves on to the next palette entry.
                if (MoushTargetType== 5 || MoushTargetType == 6 || MoushTargetType == 7)
                {
                    continue;
                }
                MoushTargetGa.transform.GetComponentInChildren<Text>().text = 1.ToString();
            }
        }
        TouchOld = false;
    }

    /// <summary>
    /// A press only arms the long-press timer; Update turns it into a drag once it reaches one
    /// second.
    /// </summary>
    void TargetClickDown(GameObject ga)
    {
        press_time = 0;
        press_ga = ga;
    }

    /// <summary>
    /// Releasing a target selects it. The previous selection loses its outline, the released object
    /// gains one, its label fills the panel input and any drag ends. Releases during the
    /// protect_time cool-down are ignored. A release that ends a long-press drag also selects the
    /// dragged object, because protect_time was already zero when that drag began.
    /// </summary>
    void TargetClickUp(GameObject ga)
    {
        press_ga = null;
        press_time = -1;
        if (press_time >= 1)
        {
            return;
        }
        else
        {
            if (protect_time > 0)
            {
                return;
            }
            if (LastTargetGa != null && LastTargetGa != ga)
            {
                Destroy(LastTargetGa.GetComponent<Outline>());
            }
            LastTargetGa = ga;
            if (!LastTargetGa.GetComponent<Outline>())
            {
                LastTargetGa.AddComponent<Outline>().effectDistance = new Vector2(1, -1);
            }
            ChangePanel_Input.text = LastTargetGa.transform.GetComponentInChildren<Text>().text;
            MoushTargetGa = null;
            MoushTargetType = 0;

            protect_time = 0.5f;
            outline_step = 0;
        }
    }

    /// <summary>
    /// Runs the per-frame work in this order: long-press detection, protect_time countdown,
    /// cannon-count mirroring, dragging, selection editing and blinking, then continuous scaling
    /// from held panel buttons.
    /// </summary>
    private void Update()
    {
        if (press_ga != null && MoushTargetGa == null && press_time >= 0)
        {
            press_time += Time.deltaTime;
            // After one second of holding, the pressed target becomes the dragged object and its
            // name sets MoushTargetType. During the cool-down this returns from Update, so nothing
            // below it runs that frame.
            if (press_time >= 1)
            {
                if (protect_time > 0)
                {
                    return;
                }
                if (LastTargetGa != null)
                {
                    Destroy(LastTargetGa.GetComponent<Outline>());
                    LastTargetGa = null;
                }

                MoushTargetGa = press_ga;            
                MoushTargetType = int.Parse(press_ga.name);           
                TouchOld = false;
            }
        }

        if(protect_time > 0)
        {
            protect_time -= Time.deltaTime;
        }

        Text_CannonNumber.text = Input_CannonNumber.text;

        if (MoushTargetType != 0 && MoushTargetGa !=null)
        {
            // The camera is looked up as a child of this object every frame. Only x and y of the
            // projected mouse point are used; the dragged object keeps its own z.
            Vector3 pos = transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            MoushTargetGa.transform.position = new Vector3(pos.x, pos.y,MoushTargetGa.transform.position.z);
        }

        if (LastTargetGa != null)
        {
            // Arrow keys move the selection in world space at 0.1 units per second, e.g. holding
            // Up for two seconds raises it by 0.2.
            float speed = 0.1f;
            if (Input.GetKey(KeyCode.UpArrow))
            {
                LastTargetGa.transform.position += new Vector3(0, speed * Time.deltaTime, 0);
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                LastTargetGa.transform.position += new Vector3(0, -speed * Time.deltaTime, 0);
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                LastTargetGa.transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                LastTargetGa.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            }

            var text = LastTargetGa.transform.GetComponentInChildren<Text>().transform;
            text.localScale = new Vector3(1 / LastTargetGa.transform.localScale.x, 1 / LastTargetGa.transform.localScale.y, 1);
            text.localEulerAngles = new Vector3(0, 0, -LastTargetGa.transform.localEulerAngles.z);
            // The change panel is visible exactly while a target is selected.
            ChangePanel.SetActive(true);

            // Each step starts one 0.1-second tween and parks at 1 until it finishes, so the
            // outline alternates yellow and red every 0.2 seconds; a new selection resets the step
            // to 0.
            if(outline_step == 0)
            {
                outline_step = 1;
                LastTargetGa.GetComponent<Outline>().DOColor(Color.yellow, 0.1f).OnComplete(() => outline_step = 2);
            }
            if(outline_step == 2)
            {
                outline_step = 1;
                LastTargetGa.GetComponent<Outline>().DOColor(Color.red, 0.1f).OnComplete(() => outline_step = 0);        
            }
            
        }
        else
        {
            ChangePanel.SetActive(false);
        }

        //【新-长按，平滑修改（根据按钮）】
        if (PressBtn != null)
        {
            // Held panel buttons change the selection's scale at 0.25 per second: buttons 0 and 1
            // raise and lower y, 2 and 3 lower and raise x, and 4 and 5 grow and shrink both. For
            // example, holding button 0 for two seconds adds 0.5 to y.
            float a = 0.25f;
            if (PressBtn == ChangePanelBtn[0])
            {
                LastTargetGa.transform.localScale += new Vector3(0, 1f * a * Time.deltaTime, 0);
            }
            else if (PressBtn == ChangePanelBtn[1])
            {
                LastTargetGa.transform.localScale += new Vector3(0, -1f * a * Time.deltaTime, 0);
            }
            else if (PressBtn == ChangePanelBtn[2])
            {
                LastTargetGa.transform.localScale += new Vector3(-1f * a * Time.deltaTime, 0, 0);
            }
            else if (PressBtn == ChangePanelBtn[3])
            {
                LastTargetGa.transform.localScale += new Vector3(1f * a * Time.deltaTime, 0, 0);
            }
            else if (PressBtn == ChangePanelBtn[4])
            {
                LastTargetGa.transform.localScale += new Vector3(1f * a * Time.deltaTime, 1f * a * Time.deltaTime, 0);
            }
            else if (PressBtn == ChangePanelBtn[5])
            {
                LastTargetGa.transform.localScale += new Vector3(-1f * a * Time.deltaTime, -1f * a * Time.deltaTime, 0);
            }

        }

    }
}
