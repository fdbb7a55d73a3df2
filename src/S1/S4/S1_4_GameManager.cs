/*
 * Values-selection exercise in three narrowing rounds, then a summary. OnGameBegin lays every
 * object out on the 60-place layout as a free object and shows the 15-slot table. Clicking an
 * object moves it between its return place and the first free slot of the current table, shifts it
 * between the free and selected lists, and enables Apply only when the round's count is met. Apply
 * moves unchosen objects to the dispose point and makes the chosen ones the next round's free pool
 * on the next layout. After the third round it shows the summary, and the next Apply ends the
 * game. Custom values typed on the keyboard join the free pool.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace S1.S4
{
    public class S1_4_GameManager : S1_GameManager
    {
        /// <summary>
        /// Shown at game start. Its request for 15 values matches the exact count of 15 that
        /// OnObjectSelected requires while m_Table_15 is current.
        /// </summary>
        private const string PART_1_DESCRIPTION
            = "Za Tobą znajduje się zestawienie różnych wartości życiowych. Jeśli któreś z tych wartości są Ci szczególnie bliskie wybierz je lub wpisz samodzielnie. Należy wybrać 15 wartości.";

        private const string PART_2_DESCRIPTION
            = "A teraz, z 15 wybranych wartości, wybierz 10 wartości, które są dla Ciebie najważniejsze.";

        /// <summary>
        /// The lower bound of 5 is enforced in OnObjectSelected. The upper bound comes only from
        /// the free places in m_Table_7, because a click is ignored once GetFirstFreePlace returns
        /// null.
        /// </summary>
        private const string PART_3_DESCRIPTION
            = "A teraz, z 10 wybranych wartości, wybierz maksymalnie 7 wartości, które są dla Ciebie najważniejsze (możesz zaznaczyć najmniej 5 wartości).";

        private const string SUMMARY
            = "A teraz, gdy patrzysz na swoje wartości, zastanów się jak są one realizowane w Twoim życiu? Zastanów się ile razy w tygodniu i w jaki sposób każda z tych wartości jest realizowana? Jeśli któraś z tych wartości nie jest realizowana nawet 1 raz w tygodniu (jest odkładana na później) – to warto się zastanowić, aby coś zmieć – tak, aby w pełni się realizować – aby w pełni realizować to, co naprawdę jest dla Ciebie w życiu ważne.";


        /// <summary>
        /// Free objects are laid out on these layouts at round start: all of m_Objects on
        /// m_Places_60, then the chosen objects on m_Places_15 and m_Places_10. Each layout needs
        /// at least as many places as objects, since AssignFreeObjectsToPlaces indexes places by
        /// position.
        /// </summary>
        [SerializeField] S1_ObjectPlaceLayout m_Places_60;
        [SerializeField] S1_ObjectPlaceLayout m_Places_15;
        [SerializeField] S1_ObjectPlaceLayout m_Places_10;

        /// <summary>
        /// Selection targets, one per round. Only one is active at a time, and m_CurrentTable
        /// points to it.
        /// </summary>
        [SerializeField] S1_ObjectPlaceLayout m_Table_15;
        [SerializeField] S1_ObjectPlaceLayout m_Table_10;
        [SerializeField] S1_ObjectPlaceLayout m_Table_7;
        [SerializeField] S1_ObjectPlaceLayout m_UserPlaces;
        [SerializeField] S1_ObjectPlace m_CustomValueCreationPlace;
        [SerializeField] List<S1_Object> m_Objects;
        [SerializeField] Transform m_DisposePoint;

        /// <summary>
        /// Together these split the current round's objects. Each click moves an object from one
        /// list to the other.
        /// </summary>
        private List<S1_Object> m_SelectedObjects;
        private List<S1_Object> m_FreeObjects;
        /// <summary>
        /// Non-null only while a custom value is being typed. This blocks starting a second value
        /// and is the target of every key press.
        /// </summary>
        private S1_Object m_CurrentlyEditedCustomValue;
        private GameState m_CurrentGameState;
        private S1_ObjectPlaceLayout m_CurrentTable;

        public enum GameState
        {
            Part_1, Part_2, Part_3, Summary
        }

        public static S1_4_GameManager Instance { get; private set; }

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
        }

        protected override void Init()
        {
            base.Init();

            foreach (S1_Object taskObject in m_Objects)
            {
                taskObject.Selected += OnObjectSelected;
            }

            // Uses the control panel and keyboard singletons, so their Instance must already be
            // set when Init runs.
            S1_4_ControlPanel.Instance.ApplyButtonPressed += OnApplyButtonPressed;
            S1_4_ControlPanel.Instance.AddCustomValueButtonPressed += OnAddCustomValueButtonPressed;
            S1_4_Keyboard.Instance.KeyPressed += OnKeyPressed;
        }

        private void OnKeyPressed(object sender, S1_4_Keyboard_Key.KeyEventArgs e)
        {
            // Any key string other than the three commands is appended. Backspace on "AB" leaves
            // "A".
            switch (e.Letter)
            {
                case "APPLY":
                    {
                        S1_4_Keyboard.Instance.SetActive(false);
                        ApplyCustomValue();

                        break;
                    }

                case "BACKSPACE":
                    {
                        // Guards against Substring being given a length of -1 on empty text.
                        if (m_CurrentlyEditedCustomValue.Text != string.Empty)
                        {
                            m_CurrentlyEditedCustomValue.Text = m_CurrentlyEditedCustomValue.Text.Substring(0, m_CurrentlyEditedCustomValue.Text.Length - 1);
                        }

                        break;
                    }
                case "CLEAR":
                    {
                        m_CurrentlyEditedCustomValue.Text = string.Empty;
                        break;
                    }

                default:
                    {
                        m_CurrentlyEditedCustomValue.Text += e.Letter;
                        break;
                    }
            }
        }

        /// <summary>
        /// The keyboard is switched on here and switched off again by the APPLY key.
        /// </summary>
        private void OnAddCustomValueButtonPressed(object sender, System.EventArgs e)
        {
            // A new value is only started when a user place is free and no other value is being
            // typed, so ApplyCustomValue can always find a place and no started value is lost.
            if (m_UserPlaces.GetFirstFreePlace() != null && m_CurrentlyEditedCustomValue == null)
            {
                S1_4_Keyboard.Instance.SetActive(true);
                CreateCustomValue();
            }
        }
        
        private void OnApplyButtonPressed(object sender, System.EventArgs e)
        {
            // Unchosen objects leave first, and Apply is disabled until the next round reaches its
            // count.
            DisposeFreeObjects();
            S1_4_ControlPanel.Instance.SetApplyButtonActive(false);

            switch (m_CurrentGameState)
            {
                case GameState.Part_1:
                    {
                        // Chosen objects become the new free pool before being laid out. After
                        // round 1, the 15 chosen go to m_Places_15 places 0 to 14 and get those as
                        // return places. Clicks then fill m_Table_10.
                        SetSelectedObjectsAsFree();
                        m_CurrentTable = m_Table_10;
                        AssignFreeObjectsToPlaces(m_Places_15);
                        m_Table_15.gameObject.SetActive(false);
                        m_Table_10.gameObject.SetActive(true);
                        MessageBoard.Instance.Show(PART_2_DESCRIPTION);
                        m_CurrentGameState = GameState.Part_2;
                        break;
                    }
                case GameState.Part_2:
                    {
                        SetSelectedObjectsAsFree();
                        m_CurrentTable = m_Table_7;
                        AssignFreeObjectsToPlaces(m_Places_10);
                        m_Table_10.gameObject.SetActive(false);
                        m_Table_7.gameObject.SetActive(true);
                        MessageBoard.Instance.Show(PART_3_DESCRIPTION);
                        m_CurrentGameState = GameState.Part_3;
                        break;
                    }
                case GameState.Part_3:
                    {
                        DisposeFreeObjects();
                        MessageBoard.Instance.Show(SUMMARY);
                        // Apply is re-enabled at once, so one more press from the summary ends the
                        // game.
                        S1_4_ControlPanel.Instance.SetApplyButtonActive(true);
                        m_CurrentGameState = GameState.Summary;

                        break;
                    }

                case GameState.Summary:
                    {
                        InvokeGameFinished();
                        break;
                    }
            }
        }

        private void OnObjectSelected(object sender, S1_Object.ObjectEventArgs e)
        {
            Debug.Log("ObjectSelected");

            S1_Object taskObject = e.TaskObject;
            // Looked up before the branch but used only when selecting. It is null when the
            // current table is full.
            S1_ObjectPlace freePlace = m_CurrentTable.GetFirstFreePlace();

            // Object needs to be selected
            if (taskObject.ObjectPlace == null)
            {
                // On a full table the click changes nothing, but the Apply check below still runs.
                if (freePlace != null)
                {
                    // Interaction is off for the move. Move's completion callback turns it back
                    // on.
                    InteractionManager.Instance.enabled = false;

                    // Both links are set, so the slot counts as occupied and GetFirstFreePlace
                    // skips it.
                    taskObject.ObjectPlace = freePlace;
                    freePlace.Object = taskObject;
                    
                    taskObject.Move(freePlace, () => { InteractionManager.Instance.enabled = true; });

                    m_FreeObjects.Remove(taskObject);
                    m_SelectedObjects.Add(taskObject);
                }
            }
            // Object needs to be deselected
            else
            {
                InteractionManager.Instance.enabled = false;

                // Frees the table slot so a later selection can reuse it before the object returns
                // to its return place.
                taskObject.ObjectPlace.Object = null;
                taskObject.ObjectPlace = null;

                taskObject.ReturnPlace.Object = taskObject;
                taskObject.Move(taskObject.ReturnPlace, () => { InteractionManager.Instance.enabled = true; });

                m_FreeObjects.Add(taskObject);
                m_SelectedObjects.Remove(taskObject);
            }

            // Apply button check

            if (m_CurrentTable == m_Table_15)
            {
                // Rounds 1 and 2 need exact counts. Choosing the 15th object enables Apply, and
                // dropping back to 14 disables it again.
                if (m_SelectedObjects.Count == 15)
                {
                    S1_4_ControlPanel.Instance.SetApplyButtonActive(true);
                }
                else
                {
                    S1_4_ControlPanel.Instance.SetApplyButtonActive(false);
                }
            }
            else if(m_CurrentTable == m_Table_10)
            {
                if (m_SelectedObjects.Count == 10)
                {
                    S1_4_ControlPanel.Instance.SetApplyButtonActive(true);
                }
                else
                {
                    S1_4_ControlPanel.Instance.SetApplyButtonActive(false);
                }
            }
            else if (m_SelectedObjects.Count >= 5)
            {
                S1_4_ControlPanel.Instance.SetApplyButtonActive(true);
            }
            else
            {
                S1_4_ControlPanel.Instance.SetApplyButtonActive(false);
            }

            Debug.Log("SelectedObjects: " + m_SelectedObjects.Count);
        }

        protected override void OnGameBegin(object sender, System.EventArgs e)
        {
            m_CurrentGameState = GameState.Part_1;
            MessageBoard.Instance.Show(PART_1_DESCRIPTION);

            m_Table_7.gameObject.SetActive(false);
            m_Table_10.gameObject.SetActive(false);
            m_Table_15.gameObject.SetActive(true);
            m_CurrentTable = m_Table_15;


            // A copy, so removing from the free pool never changes the inspector list m_Objects.
            m_FreeObjects = new List<S1_Object>();
            foreach (S1_Object obj in m_Objects)
            {
                m_FreeObjects.Add(obj);
            }

            m_SelectedObjects = new List<S1_Object>();

            // Objects are placed instantly and get their return places. m_Places_60 needs at least
            // m_Objects.Count places.
            AssignFreeObjectsToPlaces(m_Places_60);
            S1_4_ControlPanel.Instance.SetApplyButtonActive(false);
        }

        protected override void OnGameFinished(object sender, System.EventArgs e)
        {
            base.OnGameFinished(sender, e);
        }

        private void SetSelectedObjectsAsFree()
        {
            // The previous free pool was already sent to the dispose point, so it is replaced
            // wholesale by the chosen objects.
            m_FreeObjects.Clear();

            foreach (S1_Object obj in m_SelectedObjects)
            {
                m_FreeObjects.Add(obj);
                obj.ObjectPlace = null;
            }

            m_SelectedObjects.Clear();
        }

        private void AssignFreeObjectsToPlaces(S1_ObjectPlaceLayout layout)
        {
            // Object i goes to place i. More objects than places makes Places[i] throw
            // ArgumentOutOfRangeException.
            for (int i = 0; i < m_FreeObjects.Count; i++)
            {
                var _object = m_FreeObjects[i];
                var place = layout.Places[i];

                // Teleports the object, unlike selection, which animates through Move.
                _object.transform.SetPositionAndRotation(place.transform.position, place.transform.rotation);
                _object.ObjectPlace = null;
                _object.ReturnPlace = place;
                place.Object = _object;
            }        
        }

        private void CreateCustomValue()
        {
            // Spawned at the creation place from the base class's m_ObjectPrefab, and not yet
            // clickable.
            m_CurrentlyEditedCustomValue = (Instantiate(m_ObjectPrefab, m_CustomValueCreationPlace.transform.position, m_CustomValueCreationPlace.transform.rotation) as GameObject).GetComponent<S1_Object>();
            // Key presses append to this placeholder, so typing "A" gives "NAZWAA" unless CLEAR is
            // pressed first.
            m_CurrentlyEditedCustomValue.SetText("NAZWA");
        }

        private void ApplyCustomValue()
        {
            // Subscribed only now, so a value cannot be selected while it is still being typed.
            m_CurrentlyEditedCustomValue.Selected += OnObjectSelected;
            m_CurrentlyEditedCustomValue.ReturnPlace = m_UserPlaces.GetFirstFreePlace();
            m_CurrentlyEditedCustomValue.ReturnPlace.Object = m_CurrentlyEditedCustomValue;

            // The callback does nothing, so interaction is not disabled during this move, unlike
            // selection moves.
            m_CurrentlyEditedCustomValue.Move(m_CurrentlyEditedCustomValue.ReturnPlace, () => { return; } );
            // The value joins the free pool like the wall values, so if it is not chosen, Apply
            // disposes of it.
            m_FreeObjects.Add(m_CurrentlyEditedCustomValue);
            m_CurrentlyEditedCustomValue = null;

            // Once every user place is taken, adding is disabled; nothing in this class enables it
            // again.
            if (m_UserPlaces.GetFirstFreePlace() == null)
            {
                S1_4_ControlPanel.Instance.SetAddCustomValueButtonActive(false);
            }
        }

        private void DisposeFreeObjects()
        {
            // Objects are moved away but stay in m_FreeObjects until the next
            // SetSelectedObjectsAsFree clears the list.
            foreach (S1_Object _object in m_FreeObjects)
            {
                _object.Move(m_DisposePoint, () => { return; });
            }
        }
    }
}
