/*
 * Builds each scenario's scene in code, as the engine would load it. Build adds the parts every
 * scenario shares, an interaction manager and a message board, then passes the codename to one
 * builder. That builder creates the manager component, the objects the manager reads and the click
 * wiring between them. Every serialized field is filled through Loader's reflection by its exact
 * field name, so a path that no type declares throws MissingFieldException during the build.
 * Positions given to Make are world positions, so child objects repeat or offset their parent's
 * coordinates rather than giving local ones.
 */
using System.Collections.Generic;
using System.Linq;
using S1;
using S1.S4;
using S2;
using S3;
using S8;
using S9;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Loader;

/// <summary>
/// The scenes, one per scenario codename, as the engine would load them: the fewest objects that
/// each scenario's code reads, blank placeholders for art, clickable objects named after what they are.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Eight codenames. Build matches S1_4, S2, S3 and S9 by name and sends every other string,
    /// including S1_1, S1_2, S1_3 and S8, to S1.
    /// </summary>
    public static readonly string[] Codenames = { "S1_1", "S1_2", "S1_3", "S1_4", "S2", "S3", "S8", "S9" };

    /// <summary>Builds the scene under its (inactive) root and the prefabs under a root that stays inactive.</summary>
    public static GameManager Build(string codename, Transform root)
    {
        // The prefab holder sits at the scene's top level, not under root. It is deactivated
        // before anything is added, so template objects such as the tile and the brick never get
        // Awake called, because Unity calls Awake only on active objects.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        Make("InteractionManager", root).AddComponent<InteractionManager>();
        // The board is built by hand instead of with Make because it needs a RectTransform from
        // creation; its world position is then set the same way Make does it.
        GameObject board = new GameObject("MessageBoard", typeof(RectTransform));
        board.transform.SetParent(root);
        board.transform.position = new Vector3(0f, 3f, 5f);
        // Add sets fields only after AddComponent, so an Awake that reads them sees them only if
        // the object is still inactive at that point. The message text is a child placed at the
        // board's own position.
        Add<MessageBoard>(board, "m_MessageText", Make("MessageText", board.transform, 0f, 3f, 5f).AddComponent<Text>(),
            "m_RectTransform", board.transform);
        switch (codename)
        {
            case "S1_4": return S1_4(root, prefabs);
            case "S2": return S2(root);
            case "S3": return S3(root, prefabs);
            case "S9": return S9(root);
            // The default branch also receives any unrecognised codename, and S1's manager choice
            // then falls through to S8_GameManager.
            default: return S1(codename, root, prefabs);
        }
    }

    /// <summary>S1_1, S1_2, S1_3 and S8: three tile tasks, one per layout.</summary>
    private static GameManager S1(string codename, Transform root, Transform prefabs)
    {
        GameObject managerObject = Make("GameManager", root);
        // S1_1, S1_2 and S1_3 each get their own manager type, and any other codename gets
        // S8_GameManager. All of them are used through the shared S1_GameManager base.
        S1_GameManager manager = codename == "S1_1" ? managerObject.AddComponent<S1.S1_1.S1_1_GameManager>()
            : codename == "S1_2" ? managerObject.AddComponent<S1.S2.S1_2_GameManager>()
            : codename == "S1_3" ? managerObject.AddComponent<S1.S3.S1_3_GameManager>()
            : (S1_GameManager)managerObject.AddComponent<S8_GameManager>();
        // There is one task per tile layout, with correct answer indices 1, 2 and 3 and points 1,
        // 2 and 3. The first task has no question elements and the other two have three each.
        List<S1_Task> tasks = new List<S1_Task>
        {
            Task("Task1", S1_CorrectTileChoiceTask.Layout.One, "Jaki kolor powstaje z niebieskiego i żółtego?", 1, 1, 0,
                "Czerwony", "Zielony", "Fioletowy", "Pomarańczowy"),
            Task("Task2", S1_CorrectTileChoiceTask.Layout.Line, "Który kształt kończy ciąg?", 2, 2, 3,
                "Koło", "Kwadrat", "Trójkąt", "Gwiazda"),
            Task("Task3", S1_CorrectTileChoiceTask.Layout.Grid, "Który element uzupełnia siatkę?", 3, 3, 3,
                "Romb", "Owal", "Krzyż", "Serce"),
        };
        // Only the first task's correct answer, at index 1, gets a background colour. This reaches
        // into Answers after Task has set its text.
        Set(((S1_CorrectTileChoiceTask)tasks[0]).Answers[1], "m_BackgroundColor", Color.green);
        // Place counts follow the layouts: one place for One and four each for Line and Grid.
        // These three layouts get a target marker on their last place, while the four answer
        // places do not.
        Set(manager, "m_Tasks", tasks,
            "m_SpawnPoint", Make("SpawnPoint", root, 0f, 1f, 6f).transform,
            "m_ObjectPlaceLayout_One", Places("Layout_One", root, 1, 2f, true),
            "m_ObjectPlaceLayout_Line", Places("Layout_Line", root, 4, 2f, true),
            "m_ObjectPlaceLayout_Grid", Places("Layout_Grid", root, 4, 2.5f, true),
            "m_AnswerObjectsLayout", Places("AnswerPlaces", root, 4, 1.5f),
            "m_ObjectPrefab", Tile("Tile", prefabs).gameObject);
        // The Apply object has no collider or renderer; it carries only the Interactable that
        // calls TriggerApplyButtonPressed.
        Clickable(Make("Apply", root, 2f, 1f, 1f), manager.TriggerApplyButtonPressed);
        GameObject timer = Make("Timer", root, 0f, 2.5f, 5f);
        // The path first reads the timer's m_Components object and then sets m_Text on it, so that
        // nested object must already exist when Set runs.
        Add<S1_Timer>(timer, "m_Components.m_Text", timer.AddComponent<Text>());
        // Every variant except S1_1 gets a task control panel with one button per task, here
        // three.
        if (codename != "S1_1")
        {
            Set(manager, "m_TaskControlPanel", TaskControlPanel(root, tasks.Count));
        }
        // Only S8 adds the distraction popup. Back is parented under it, so deactivating the popup
        // deactivates Back as well.
        if (codename == "S8")
        {
            GameObject space = Make("DistractionSpace", root, 0f, 2f, 3f);
            S8_DistractionSpace distractionSpace = Add<S8_DistractionSpace>(space,
                "m_Components.m_Text", Make("DistractionText", space.transform, 0f, 2f, 3f).AddComponent<Text>());
            Clickable(Make("Back", space.transform, 0f, 1.5f, 3f), distractionSpace.InvokeBackButtonPressedEvent);
        }
        return manager;
    }

    private static S1_Task Task(string name, S1_CorrectTileChoiceTask.Layout layout, string text, int correctAnswerIndex,
                                int points, int questionElements, params string[] answers)
    {
        S1_CorrectTileChoiceTask task = ScriptableObject.CreateInstance<S1_CorrectTileChoiceTask>();
        task.name = name;
        // With questionElements 0 the array is empty rather than null.
        S1_Task.Content[] elements = new S1_Task.Content[questionElements];
        for (int i = 0; i < questionElements; i++)
        {
            elements[i] = new S1_Task.Content();
            // Each element gets a placeholder texture named after the task and its position, such
            // as Task2_Element1, and an empty text.
            Set(elements[i], "m_Texture", new Texture(name + "_Element" + (i + 1)), "m_Text", string.Empty);
        }
        for (int i = 0; i < answers.Length; i++)
        {
            // Only answer texts are set here and no answer objects are created. The new task's
            // Answers must already hold an object at each index up to answers.Length.
            Set(task.Answers[i], "m_Text", answers[i]);
        }
        Set(task, "m_Text", text, "m_CorrectAnswerIndex", correctAnswerIndex, "m_Points", points, "m_TilesLayout", layout,
            "m_QuestionElements", elements);
        return task;
    }

    /// <summary>A layout of places in rows of five; with a target marker on its last place.</summary>
    private static S1_ObjectPlaceLayout Places(string name, Transform root, int count, float z, bool targetMarker = false)
    {
        GameObject layoutObject = Make(name, root, 0f, 1f, z);
        List<S1_ObjectPlace> places = new List<S1_ObjectPlace>();
        for (int i = 0; i < count; i++)
        {
            // Places are centred on x 0, 1.2 apart, and wrap every five, with each row 0.6 higher
            // because i / 5 is integer division. For count 4 the offset is 1.5, giving x -1.8,
            // -0.6, 0.6 and 1.8. For count 20, i = 7 lands at x 0, y 1.6.
            GameObject placeObject = Make(name + "_Place" + (i + 1), layoutObject.transform, (i % 5 - (System.Math.Min(count, 5) - 1) / 2f) * 1.2f,
                                         1f + i / 5 * 0.6f, z);
            places.Add(placeObject.AddComponent<S1_ObjectPlace>());
        }
        if (targetMarker)
        {
            Transform target = places[count - 1].transform;
            // Because Make sets world positions, the marker copies the last place's world x and y
            // to sit on it. It starts inactive and is given to that place as m_Dummy. Indexing
            // count - 1 needs at least one place.
            GameObject marker = Make("TargetMarker", target, target.position.x, target.position.y, z);
            marker.SetActive(false);
            Set(places[count - 1], "m_Components.m_Dummy", marker);
        }
        // The layout component is added last, so its m_ObjectPlaces list already holds every place
        // when it is set.
        return Add<S1_ObjectPlaceLayout>(layoutObject, "m_Components.m_ObjectPlaces", places);
    }

    /// <summary>
    /// Arguments are evaluated left to right, so the MeshRenderer, the TextMeshPro and the
    /// Interactable wired to this tile's InvokeSelected all exist before Set stores them in the
    /// nested fields.
    /// </summary>
    private static S1_Object Tile(string name, Transform parent)
    {
        GameObject tile = Make(name, parent);
        S1_Object taskObject = tile.AddComponent<S1_Object>();
        Set(taskObject, "m_Components.m_MeshRenderer", tile.AddComponent<MeshRenderer>(),
            "m_Components.m_Text", tile.AddComponent<TextMeshPro>(),
            "m_Components.m_Interactable", Clickable(tile, taskObject.InvokeSelected));
        return taskObject;
    }

    private static S1_TaskControlPanel TaskControlPanel(Transform root, int count)
    {
        GameObject panelObject = Make("TaskControlPanel", root, -2f, 1.5f, 1f);
        S1_TaskControlPanel panel = panelObject.AddComponent<S1_TaskControlPanel>();
        List<S1_TaskButton> buttons = new List<S1_TaskButton>();
        for (int i = 1; i <= count; i++)
        {
            // Buttons stack upward 0.3 apart, button 1 at y 1.8 and button 3 at 2.4. Each button's
            // number text sits just left of it and its points text just right.
            GameObject buttonObject = Make("TaskButton" + i, panelObject.transform, -2f, 1.5f + i * 0.3f, 1f);
            S1_TaskButton button = buttonObject.AddComponent<S1_TaskButton>();
            // Each button gets a reference back to the panel it belongs to, plus its own
            // Interactable wired to InvokeTaskButtonSelected.
            Set(button, "m_Components.m_TaskContolPanel", panel,
                "m_Components.m_Background", buttonObject.AddComponent<Image>(),
                "m_Components.m_NumberText", Make("Number", buttonObject.transform, -2.1f, 1.5f + i * 0.3f, 1f).AddComponent<Text>(),
                "m_Components.m_PointsText", Make("Points", buttonObject.transform, -1.9f, 1.5f + i * 0.3f, 1f).AddComponent<Text>(),
                "m_Components.m_Interactable", Clickable(buttonObject, button.InvokeTaskButtonSelected));
            buttons.Add(button);
        }
        // The panel receives its button list only after every button exists, in task order.
        Set(panel, "m_Components.m_TaskButtons", buttons);
        return panel;
    }

    /// <summary>S1_4: the values on the wall, the tables, the control panel and the keyboard.</summary>
    private static GameManager S1_4(Transform root, Transform prefabs)
    {
        // Twenty value names give twenty tiles, and this count also sizes the m_Places_60 layout
        // below.
        string[] values = { "Rodzina", "Zdrowie", "Przyjaźń", "Miłość", "Uczciwość", "Wolność", "Rozwój", "Praca", "Pieniądze",
                            "Bezpieczeństwo", "Szacunek", "Odwaga", "Spokój", "Wiedza", "Przygoda", "Twórczość", "Wiara", "Humor",
                            "Natura", "Sprawiedliwość" };
        S1_4_GameManager manager = Make("GameManager", root).AddComponent<S1_4_GameManager>();
        List<S1_Object> tiles = new List<S1_Object>();
        for (int i = 0; i < values.Length; i++)
        {
            // Each value tile is built directly under root rather than copied from the prefab. Its
            // Text is set only after Tile has filled its nested components.
            S1_Object tile = Tile("Value" + (i + 1), root);
            tile.Text = values[i];
            tiles.Add(tile);
        }
        GameObject panelObject = Make("ControlPanel", root, 2f, 1f, 1f);
        S1_4_ControlPanel panel = panelObject.AddComponent<S1_4_ControlPanel>();
        // The panel stores the returned Button components, while clicks arrive through each
        // button's Interactable.
        Set(panel, "m_Components.m_ApplyButton", PanelButton("Apply", panelObject.transform, panel.InvokeApplyButtonPressedEvent),
            "m_Components.m_AddCustomValueButton",
            PanelButton("AddCustomValue", panelObject.transform, panel.InvokeAddCustomValueButtonPressedEvent));
        GameObject keyboardObject = Make("Keyboard", root, 0f, 1f, 1f);
        List<S1_4_Keyboard_Key> keys = new List<S1_4_Keyboard_Key>();
        // There are 26 letter keys followed by APPLY, BACKSPACE and CLEAR, 29 in all, and every
        // key sits at the keyboard's position.
        foreach (string letter in "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Select(c => c.ToString()).Concat(new[] { "APPLY", "BACKSPACE", "CLEAR" }))
        {
            GameObject keyObject = Make("Key_" + letter, keyboardObject.transform, 0f, 1f, 1f);
            // m_Letter is the text each key's Pressed event carries.
            S1_4_Keyboard_Key key = Add<S1_4_Keyboard_Key>(keyObject, "m_Letter", letter);
            Clickable(keyObject, key.InvokePressed);
            keys.Add(key);
        }
        // The keyboard's Awake subscribes to every key in m_Keys, so the list must be set before
        // that Awake runs, which holds only while the hierarchy is still inactive.
        Add<S1_4_Keyboard>(keyboardObject, "m_Components.m_Keys", keys);
        // m_Places_60 gets one place per value, 20 in all. The Places layouts share depth z -3,
        // the Table layouts z 2, and the three user places sit at z -2.
        Set(manager, "m_Objects", tiles,
            "m_Places_60", Places("Places_60", root, values.Length, -3f),
            "m_Places_15", Places("Places_15", root, 15, -3f),
            "m_Places_10", Places("Places_10", root, 10, -3f),
            "m_Table_15", Places("Table_15", root, 15, 2f),
            "m_Table_10", Places("Table_10", root, 10, 2f),
            "m_Table_7", Places("Table_7", root, 7, 2f),
            "m_UserPlaces", Places("UserPlaces", root, 3, -2f),
            "m_CustomValueCreationPlace", Make("CustomValueCreationPlace", root, 0f, 1.5f, 1f).AddComponent<S1_ObjectPlace>(),
            "m_DisposePoint", Make("DisposePoint", root, 0f, -5f, 0f).transform,
            "m_ObjectPrefab", Tile("Tile", prefabs).gameObject);
        return manager;
    }

    /// <summary>
    /// Every button made here sits at world point (2, 1, 1) whatever its parent. The Interactable
    /// that carries the click is added before the Button that is returned.
    /// </summary>
    private static Button PanelButton(string name, Transform parent, UnityAction onPressed)
    {
        GameObject buttonObject = Make(name, parent, 2f, 1f, 1f);
        buttonObject.AddComponent<BoxCollider>();
        Clickable(buttonObject, onPressed);
        return buttonObject.AddComponent<Button>();
    }

    /// <summary>S2: two shelves of two places, four boxes, two right for each shelf.</summary>
    private static GameManager S2(Transform root)
    {
        S2_GameManager manager = Make("GameManager", root).AddComponent<S2_GameManager>();
        List<S2_Box> boxes = new List<S2_Box>();
        for (int i = 1; i <= 4; i++)
        {
            // Boxes 1 to 4 sit at x -1.8, -0.6, 0.6 and 1.8, from i * 1.2 - 3.
            GameObject boxObject = Make("Box" + i, root, i * 1.2f - 3f, 1f, 1f);
            S2_Box box = boxObject.AddComponent<S2_Box>();
            Set(box, "m_Components.m_MeshRenderer", boxObject.AddComponent<MeshRenderer>(),
                "m_Components.m_Interactable", Clickable(boxObject, box.TriggerSelected));
            boxes.Add(box);
        }
        List<S2_Shelf> shelves = new List<S2_Shelf>();
        for (int s = 0; s < 2; s++)
        {
            GameObject shelfObject = Make("Shelf" + (s + 1), root, s * 3f - 1.5f, 1.5f, 3f);
            S2_Shelf shelf = shelfObject.AddComponent<S2_Shelf>();
            List<S2_ShelfPlace> places = new List<S2_ShelfPlace>();
            for (int p = 1; p <= 2; p++)
            {
                // From s * 3 - 3 + p, shelf 1 gets places at x -2 and -1 and shelf 2 at x 1 and 2.
                // Places are numbered 1 to 4 across both shelves.
                GameObject placeObject = Make("ShelfPlace" + (s * 2 + p), shelfObject.transform, s * 3f - 3f + p, 1.5f, 3f);
                S2_ShelfPlace place = placeObject.AddComponent<S2_ShelfPlace>();
                // Each place keeps a reference to its shelf, and the shelf's own place list is set
                // only after both of its places exist.
                Set(place, "m_Shelf", shelf, "m_Components.m_Interactable", Clickable(placeObject, place.TriggerSelected));
                places.Add(place);
            }
            // GetRange(s * 2, 2) makes Box1 and Box2 correct for shelf 1 and Box3 and Box4 for
            // shelf 2. GetRange returns a new list, so each shelf holds its own.
            Set(shelf, "m_Components.m_ShelfPlaces", places, "m_CorrectBoxes", boxes.GetRange(s * 2, 2));
            shelves.Add(shelf);
        }
        Set(manager, "m_Shelves", shelves, "m_Boxes", boxes);
        // Verify carries only an Interactable that calls manager.Verify.
        Clickable(Make("Verify", root, 2f, 1f, 1f), manager.Verify);
        return manager;
    }

    /// <summary>S3: four activities (two Work, two Life), the answer buttons and the scales.</summary>
    private static GameManager S3(Transform root, Transform prefabs)
    {
        S3_GameManager manager = Make("GameManager", root).AddComponent<S3_GameManager>();
        List<S3_Activity> activities = new List<S3_Activity>();
        // There are two Work activities and then two Life activities, each a ScriptableObject
        // holding its text and type.
        foreach ((string text, S3_Activity.ActivityType type) in new[]
                 {
                     ("Praca nad raportem", S3_Activity.ActivityType.Work), ("Spotkanie z klientem", S3_Activity.ActivityType.Work),
                     ("Spacer z rodziną", S3_Activity.ActivityType.Life), ("Trening na siłowni", S3_Activity.ActivityType.Life),
                 })
        {
            S3_Activity activity = ScriptableObject.CreateInstance<S3_Activity>();
            Set(activity, "m_Text", text, "m_Type", type);
            activities.Add(activity);
        }
        // The brick template lives under the inactive prefab holder, and the manager is given its
        // GameObject.
        GameObject brick = Make("Brick", prefabs);
        Add<S3_Brick>(brick, "m_Components.m_Text", brick.AddComponent<TextMeshPro>());
        // The four scale places are children of the slope, so they move with it. Work places sit
        // at x -1.5 and -1, and Life places at x 1 and 1.5.
        GameObject slope = Make("Slope", root, 0f, 1f, 4f);
        Set(manager, "m_Activities", activities,
            "m_AnswerButton_Yes", AnswerButton("Yes", root, S3_AnswerButton.AnswerType.Yes, -1f),
            "m_AnswerButton_No", AnswerButton("No", root, S3_AnswerButton.AnswerType.No, 1f),
            "m_SpawnPoint", Make("SpawnPoint", root, 0f, 1f, 8f).transform,
            "m_DissapearPoint_Yes", Make("DisappearPoint_Yes", root, -3f, 1f, 4f).transform,
            "m_DissapearPoint_No", Make("DisappearPoint_No", root, 3f, 1f, 4f).transform,
            "m_RestPoint", Make("RestPoint", root, 0f, 1.2f, 1f).transform,
            "m_ScalesAnimator", Make("Scales", root, 0f, 0f, 4f).AddComponent<Animator>(),
            "m_BrickPrefab", brick,
            "m_PlacesOnScales_Work", new List<Transform> { Make("WorkPlace1", slope.transform, -1.5f, 1.2f, 4f).transform,
                                                           Make("WorkPlace2", slope.transform, -1f, 1.2f, 4f).transform },
            "m_PlacesOnScales_Life", new List<Transform> { Make("LifePlace1", slope.transform, 1f, 1.2f, 4f).transform,
                                                           Make("LifePlace2", slope.transform, 1.5f, 1.2f, 4f).transform },
            "m_ScalesSlope", slope);
        return manager;
    }

    private static S3_AnswerButton AnswerButton(string name, Transform root, S3_AnswerButton.AnswerType type, float x)
    {
        // Yes sits at x -1 and No at x 1. Each button stores its type and its own BoxCollider as
        // the trigger, and its Interactable calls InvokeSelected.
        GameObject buttonObject = Make(name, root, x, 1f, 0.8f);
        S3_AnswerButton button = Add<S3_AnswerButton>(buttonObject, "m_Type", type, "m_Components.m_Trigger", buttonObject.AddComponent<BoxCollider>());
        Clickable(buttonObject, button.InvokeSelected);
        return button;
    }

    /// <summary>S9: the player, three tubes (20, 50, 80) and four balls (20, 30, 50, 80).</summary>
    private static GameManager S9(Transform root)
    {
        // Only the S9_Player component is added, at height 1.6 above the origin.
        Make("Player", root, 0f, 1.6f, 0f).AddComponent<S9_Player>();
        S9_GameManager manager = Make("GameManager", root).AddComponent<S9_GameManager>();
        List<S9_FluidContainer> tubes = new List<S9_FluidContainer>();
        foreach (int value in new[] { 20, 50, 80 })
        {
            // x = (value - 50) / 15 places the tubes for 20, 50 and 80 at x -2, 0 and 2.
            float x = (value - 50) / 15f;
            GameObject tubeObject = Make("Tube" + value, root, x, 1f, 3f);
            GameObject fluid = Make("Fluid", tubeObject.transform, x, 1f, 3f);
            // The fluid starts with zero height scale. Top at y 3 and Bottom at y 1 mark the
            // tube's span.
            fluid.transform.localScale = new Vector3(1f, 0f, 1f);
            S9_FluidContainer tube = Add<S9_FluidContainer>(tubeObject, "m_CorrectValue", value,
                "m_TubeTop", Make("Top", tubeObject.transform, x, 3f, 3f).transform,
                "m_TubeBottom", Make("Bottom", tubeObject.transform, x, 1f, 3f).transform,
                "m_FluidTransform", fluid.transform,
                "m_Components.m_FluidMeshRenderer", fluid.AddComponent<MeshRenderer>(),
                "m_Components.m_StandMeshRenderer", Make("Stand", tubeObject.transform, x, 0.5f, 3f).AddComponent<MeshRenderer>(),
                "m_Components.m_TubeMeshRenderer", tubeObject.AddComponent<MeshRenderer>());
            Clickable(tubeObject, tube.SelectTrigger);
            tubes.Add(tube);
        }
        List<S9_AnswerBall> balls = new List<S9_AnswerBall>();
        foreach (int value in new[] { 20, 30, 50, 80 })
        {
            // x = (value - 50) / 20 gives -1.5, -1, 0 and 1.5. The ball worth 30 matches no tube's
            // correct value.
            GameObject ballObject = Make("Ball" + value, root, (value - 50) / 20f, 1f, 1.5f);
            S9_AnswerBall ball = Add<S9_AnswerBall>(ballObject, "m_Value", value,
                "m_Components.m_Text", ballObject.AddComponent<TextMeshPro>(),
                "m_Components.m_MeshRenderer", ballObject.AddComponent<MeshRenderer>());
            Clickable(ballObject, ball.SelectTrigger);
            balls.Add(ball);
        }
        // The manager gets all three tubes and all four balls. Check carries only an Interactable
        // that calls manager.Check.
        Set(manager, "m_AllFluidContainers", tubes, "m_AllAnswerBalls", balls);
        Clickable(Make("Check", root, 3f, 1f, 1f), manager.Check);
        return manager;
    }
}
