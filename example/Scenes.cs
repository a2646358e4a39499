// The host's part: builds each scene in code as the engine would load it (objects, components, inspector fields),
// runs frames and prints what the screen shows. Sprites are blank placeholders with names.
using System;
using System.Collections.Generic;
using System.Linq;
using MaterialUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method keeps its root inactive while it adds components and fills their fields, then
/// activates it, so every component wakes with its fields already set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Handles to the menu's parts that Program clicks and PrintMenu reads.
    /// </summary>
    public class Menu
    {
        public GameObject root;
        public DataApp2 dataApp;
        public NivelesTirosLibres levels;
        public DateDropdown dates;
        public ShareRankingDrop share;
        public RectTransform content;
        public Button shareButton, clearButton;
    }

    /// <summary>
    /// Handles to the shooting scene's parts, for Touch and PrintShoot.
    /// </summary>
    public class Shoot
    {
        public GameObject root;
        public Camera camera;
        public RotarSprite spinner;
        public SensorDeDisparo sensor;
        public TocandoBalon ballTouch;
        public AutoResetAfterShootFinish reset;
        public Collider ball;
    }

    /// <summary>
    /// Handles to the chat's parts that Talk types into and prints.
    /// </summary>
    public class Chat
    {
        public GameObject root;
        public ChatController controller;
        public RoomView room;
        public NavigationTapSelected nav;
    }

    /// <summary>A new object holding a T under the parent; it wakes when the parent is active.</summary>
    public static T Add<T>(string _name, GameObject _parent) where T : Component, new()
    {
        GameObject go = new GameObject(_name);
        // The object is made inactive before AddComponent so the component does not wake before it
        // has a parent; reactivating it after SetParent wakes it only if the parent is active in
        // the hierarchy.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        go.transform.SetParent(_parent.transform);
        go.SetActive(true);
        return c;
    }

    /// <summary>The app's data manager and the singleton that hands it on.</summary>
    static DataApp2 AppData(GameObject _root)
    {
        DataApp2 dataApp = Add<DataApp2>("DataApp2", _root);
        dataApp.loading = Add<Image>("loading", _root).gameObject;
        dataApp.loading.SetActive(false);
        // DataAppManager is set while the root is still inactive, so SinglentonManager has it when
        // it wakes and sets DataApp2.main, which PrintMenu checks.
        Add<SinglentonManager>("SinglentonManager", _root).DataAppManager = dataApp;
        return dataApp;
    }

    public static void Run(float _seconds)
    {
        // Steps whole frames: the seconds divided by Time.deltaTime, rounded. With a deltaTime of
        // 0.02, 1 s gives 50 frames and 33 s gives 1650.
        for (int i = 0; i < Math.Round(_seconds / Time.deltaTime); i++) Time.Step();
    }

    /// <summary>The level menu with the birth date dropdowns, the share panel, the clear button and the app singleton.</summary>
    public static Menu BuildMenu(int _initAge)
    {
        Menu m = new Menu { root = new GameObject("Menu") };
        m.root.SetActive(false);
        m.dataApp = AppData(m.root);

        NivelesTirosLibres l = m.levels = Add<NivelesTirosLibres>("NivelesTirosLibres", m.root);
        l.estrellaDorada = new Sprite { name = "estrellaDorada" };
        // Each level holds its own Image, then "imagen", then three grey, half-transparent stars.
        // PrintMenu relies on this order to read images[1] as the level picture, since
        // GetComponentsInChildren lists the object itself first.
        for (int n = 1; n <= 5; n++)
        {
            Image nivel = Add<Image>("nivel" + n, l.gameObject);
            // Only level 1 starts with an active picture; levels 2 to 5 start blocked.
            Add<Image>("imagen", nivel.gameObject).sprite = new Sprite { name = n == 1 ? "nivel1Activo" : "nivel" + n + "Bloqueado" };
            for (int s = 1; s <= 3; s++)
            {
                Image star = Add<Image>("estrella" + s, nivel.gameObject);
                star.sprite = new Sprite { name = "estrellaGris" };
                star.color = new Color(1, 1, 1, 0.5f);
            }
            // Fills the NivelesTirosLibres fields by name. For n = 2, nivel2 gets the level Image,
            // and nivel2Estrellas and nivel2Activo get sprites with those names; ?. skips any name
            // the class does not declare.
            foreach (string field in new[] { "nivel" + n, "nivel" + n + "Estrellas", "nivel" + n + "Activo" })
                typeof(NivelesTirosLibres).GetField(field)?.SetValue(l, field == "nivel" + n ? nivel : new Sprite { name = field });
        }
        // Five glows; PrintMenu prints the index of the first enabled one, or -1 when none is
        // enabled.
        l.resplandores = Enumerable.Range(0, 5).Select(i => Add<Image>("resplandor" + i, l.gameObject)).ToArray();

        m.dates = Add<DateDropdown>("DateDropdown", m.root);
        m.dates.initAge = _initAge;
        m.dates.d_day = Add<MaterialDropdown>("d_day", m.dates.gameObject);
        m.dates.d_year = Add<MaterialDropdown>("d_year", m.dates.gameObject);

        m.share = Add<ShareRankingDrop>("ShareRankingDrop", m.root);
        m.share.panelBusttonShareRanking = Add<Image>("panelBusttonShareRanking", m.root).gameObject;
        m.share.panelBusttonShareRanking.SetActive(false);
        m.content = Add<RectTransform>("content", m.root);
        // A starting offset of (0, -350), so PrintMenu shows whether SetPositionContect moved the
        // content.
        m.content.anchoredPosition = new Vector2(0, -350);
        m.shareButton = Add<Button>("share", m.root);
        // Listeners run in the order they were added: first the share panel toggles, then the
        // content is repositioned.
        m.shareButton.onClick.AddListener(m.share.EnaDisPanelButtonsShareRanking);
        m.shareButton.onClick.AddListener(() => m.share.SetPositionContect(m.content.gameObject));
        m.clearButton = Add<Button>("clear", m.root);
        // The INSERVIBLE component is created here only to serve as the clear button's target.
        m.clearButton.onClick.AddListener(Add<INSERVIBLE>("INSERVIBLE", m.root).OnClickClearAll);
        m.root.SetActive(true);
        return m;
    }

    public static void PrintMenu(Menu _m)
    {
        NivelesTirosLibres l = _m.levels;
        foreach (Image nivel in new[] { l.nivel1, l.nivel2, l.nivel3, l.nivel4, l.nivel5 })
        {
            Image[] images = nivel.GetComponentsInChildren<Image>();
            // Gold stars are counted by comparing each sprite with the estrellaDorada reference,
            // not by name.
            Console.WriteLine(nivel.gameObject.name + ": " + images[1].sprite.name + ", estrellas doradas: " + images.Count(i => i.sprite == l.estrellaDorada));
        }
        Console.WriteLine("resplandor encendido: " + Array.FindIndex(l.resplandores, r => r.enabled));
        foreach (MaterialDropdown d in new[] { _m.dates.d_year, _m.dates.d_day })
            Console.WriteLine(d.gameObject.name + ": " + d.options.Count + " opciones, de " + d.options.FirstOrDefault()?.text + " a " + d.options.LastOrDefault()?.text);
        Console.WriteLine("panel compartir: " + (_m.share.panelBusttonShareRanking.activeSelf ? "visible" : "oculto") + ", contenido en (" + _m.content.anchoredPosition.x + ", " + _m.content.anchoredPosition.y + ")");
        Console.WriteLine("DataApp2.main: " + (DataApp2.main == _m.dataApp ? _m.dataApp.gameObject.name : "vacío"));
        // GetInt gives 0 for a tn1 key that was never saved.
        Console.WriteLine("TransactionalProcess.isActive: " + TransactionalProcess.isActive + ", tn1 guardado: " + PlayerPrefs.GetInt("tn1"));
    }

    /// <summary>The shooting scene: camera, loading spinner, shot sensor, ball touch and what touches them.</summary>
    public static Shoot BuildShoot(DepthTextureMode _cameraMode, string _touchTag)
    {
        Shoot s = new Shoot { root = new GameObject("TiroLibre") };
        s.root.SetActive(false);
        s.camera = Add<Camera>("Main Camera", s.root);
        // The depth mode from the command line is set before EnableCameraDepthInForward is added,
        // while the root is still inactive.
        s.camera.depthTextureMode = _cameraMode;
        s.camera.gameObject.AddComponent<EnableCameraDepthInForward>();
        s.spinner = Add<RotarSprite>("cargando", s.root);
        s.spinner.tiempoInvocacion = 0.5f;
        ShootAI ai = Add<ShootAI>("ShootAI", s.root);
        s.sensor = Add<SensorDeDisparo>("SensorDeDisparo", s.root);
        // The sensor and the ball touch share one ShootAI.
        s.sensor.ManagerBall = ai;
        s.ballTouch = Add<TocandoBalon>("TocandoBalon", s.root);
        s.ballTouch.ManagerBall = ai;
        // The AutoResetAfterShootFinish recorder is the ball touch's FinishFail target, and
        // PrintShoot also reads the shot counts from it.
        s.ballTouch.FinishFail = s.reset = Add<AutoResetAfterShootFinish>("AutoResetAfterShootFinish", s.root);
        s.ball = Add<Collider>(_touchTag, s.root);
        // The contact object is named and tagged with the command-line tag, Ball by default, so
        // scripts that check the tag can be tried with other values.
        s.ball.gameObject.tag = _touchTag;
        s.root.SetActive(true);
        return s;
    }

    /// <summary>A trigger contact of the ball object with the sensor and with the ball touch.</summary>
    public static void Touch(Shoot _s)
    {
        // SendMessage calls OnTriggerEnter on every component of each object, as a trigger contact
        // would; the sensor is told first, then the ball touch.
        _s.sensor.gameObject.SendMessage("OnTriggerEnter", _s.ball);
        _s.ballTouch.gameObject.SendMessage("OnTriggerEnter", _s.ball);
    }

    public static void PrintShoot(Shoot _s)
    {
        Console.WriteLine("cámara: " + _s.camera.depthTextureMode);
        Console.WriteLine("cargando: girado " + _s.spinner.transform.eulerAngles.z + " grados");
        Console.WriteLine("SensorActivado: " + SensorDeDisparo.SensorActivado);
        // The goal and the area are shown only once at least one shot has been reported.
        Console.WriteLine("tiros reportados: " + _s.reset.shotsFinished + (_s.reset.shotsFinished > 0 ? " (gol " + _s.reset.lastIsGoal + ", " + _s.reset.lastArea + ")" : "") + ", TocandoBalon " + (_s.ballTouch.gameObject.activeSelf ? "activo" : "inactivo"));
    }

    /// <summary>The ranking screen: the data script and the script that asks for the ranking and logs it.</summary>
    public static GameObject BuildRanking()
    {
        GameObject root = new GameObject("Ranking");
        root.SetActive(false);
        Add<GetJsonDataScript>("GetJsonDataScript", root);
        Add<ExampleUseScript>("ExampleUseScript", root);
        root.SetActive(true);
        return root;
    }

    /// <summary>A RawImage that downloads its picture.</summary>
    public static RawImage BuildImage()
    {
        GameObject root = new GameObject("Imagen");
        root.SetActive(false);
        RawImage image = Add<RawImage>("RawImage", root);
        // testDownloadimg sits on the RawImage's own object; Program reads image.texture after 0.1
        // s of frames.
        image.gameObject.AddComponent<testDownloadimg>();
        root.SetActive(true);
        return image;
    }

    /// <summary>The chat with its views; it opens one room as one member, as the rooms list would.</summary>
    public static Chat BuildChat(int _member, int _chat, string _api)
    {
        Chat c = new Chat { root = new GameObject("Chat") };
        c.root.SetActive(false);
        AppData(c.root);
        Add<DataApp>("DataApp", c.root);
        ApiChat api = Add<ApiChat>("ApiChat", c.root);
        // ApiChat appends table names directly to url, so url must end in "/".
        api.url = _api;
        ChatController cc = c.controller = Add<ChatController>("ChatController", c.root);
        // A fixed room with ChatId 1004.
        cc.muroAmarillo = new Rooms { ChatId = 1004 };
        cc.warning = Add<Text>("aviso", c.root);
        // The warning and the confirm panel start hidden; Talk prints their text only while their
        // object is active.
        cc.warning.gameObject.SetActive(false);
        cc.cp = Add<ConfirmPanel>("confirmar", c.root);
        cc.cp.question = Add<Text>("pregunta", cc.cp.gameObject);
        cc.cp.okBtn = Add<Button>("ok", cc.cp.gameObject);
        cc.cp.cancelBtn = Add<Button>("cancel", cc.cp.gameObject);
        cc.cp.gameObject.SetActive(false);
        c.nav = Add<NavigationTapSelected>("navegacion", c.root);
        // One tab for each VIEW_CHAT name, five in all, in enum order.
        c.nav.tabs = Enum.GetNames(typeof(VIEW_CHAT)).Select(n => Add<Toggle>("tab" + n, c.nav.gameObject)).ToArray();
        TitleBtns titleBtns = Add<TitleBtns>("titulo", c.root);
        titleBtns.addMemberBtn = Add<Button>("addMemberBtn", titleBtns.gameObject);
        titleBtns.backBtn = Add<Button>("backBtn", titleBtns.gameObject);
        titleBtns.SettingsBtn = Add<Toggle>("SettingsBtn", titleBtns.gameObject);

        RoomView room = c.room = Add<RoomView>("ROOM", c.root);
        // views must follow VIEW_CHAT order: the first four names become selectTab objects and the
        // room is appended fifth, so index 4 is VIEW_CHAT.ROOM.
        cc.views = Enum.GetNames(typeof(VIEW_CHAT)).Take(4).Select(n => Add<selectTab>(n, c.root).gameObject).Append(room.gameObject).ToArray();
        room.titleBtns = titleBtns;
        room.title = Add<Text>("title", room.gameObject);
        room.inputF = Add<MyInputField>("inputF", room.gameObject);
        // Set by reflection without ?., so a name that RoomView does not declare throws here.
        foreach (string button in new[] { "buttonSend", "btnBlocks", "btnInvites", "btnEdit", "btnExit" })
            typeof(RoomView).GetField(button).SetValue(room, Add<Button>(button, room.gameObject));
        room.instructions = Add<Image>("instructions", room.gameObject).gameObject;
        Button viewed = Add<Button>("instructionsOk", room.instructions);
        // Tapping instructionsOk first calls ViewedInstructions, then hides the instructions
        // object.
        viewed.onClick.AddListener(room.ViewedInstructions);
        viewed.onClick.AddListener(() => room.instructions.SetActive(false));
        room.instructions.SetActive(false);
        GameObject cards = Add<Image>("cards", room.gameObject).gameObject;
        // Both card templates are inactive children of "cards"; Talk prints any CardChat found
        // under the room, each only once, by reference.
        room.cardLocalPrefab = Card("cardLocal", cards);
        room.cardRemotePrefab = Card("cardRemote", cards);
        // Only LISTS, view 0, stays active, which matches actualIdView's starting value of 0, so
        // ActiveView(ROOM) first hides that view.
        foreach (GameObject view in cc.views.Skip(1)) view.SetActive(false);
        Add<TestRanking>("TestRanking", c.root);
        c.root.SetActive(true);

        // Asks for the base address plus, for example, ChatsMembers?ChatId=7&MemberId=3. A failed
        // request or an empty list prints that the member is not in the room and leaves view 0
        // shown; otherwise the first row's member and room are stored and ROOM opens.
        api.StartCoroutine(api.GET((ChatsMembersList _links) =>
        {
            if (_links == null || _links.list.Count == 0)
            {
                Console.WriteLine("El miembro " + _member + " no está en la sala " + _chat);
                return;
            }
            cc.myUserIDchat = _member;
            cc.me = _links.list[0].Members;
            cc.actualRoom = _links.list[0].Chats;
            cc.ActiveView(VIEW_CHAT.ROOM);
        }, PCI.CHATS_MEMBERS, new List<Parameter> { new Parameter("ChatId", _chat), new Parameter("MemberId", _member) }));
        return c;
    }

    static CardChat Card(string _name, GameObject _parent)
    {
        CardChat card = Add<CardChat>(_name, _parent);
        card.memberName = Add<Text>("memberName", card.gameObject);
        card.message = Add<Text>("message", card.gameObject);
        // Hidden so the template itself is not shown.
        card.gameObject.SetActive(false);
        return card;
    }
}
