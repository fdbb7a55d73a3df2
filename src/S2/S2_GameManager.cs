using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace S2
{
    /// <summary>
    /// Klasa - manager odpowiedzialny za przebieg aktywności 2.
    /// </summary>
    public class S2_GameManager : GameManager
    {
        // Public properties:
        /// <summary>
        /// Wzorzec singletona dla <see cref="S2_GameManager"/>
        /// </summary>
        public static S2_GameManager Instance { get; private set; }

        // Serialized fields:
        [SerializeField, Tooltip("Lista wszystkich półek.")]
        private List<S2_Shelf> m_Shelves;

        [SerializeField, Tooltip("Lista wszystkich boxów.")]
        private List<S2_Box> m_Boxes;

        // Private fields:
        private S2_Box m_CurrentlySelectedBox;

        // Public events:
        public event EventHandler<BoxAndShelfEventArgs> BoxPutOnShelfPlace;

        // Private methods:
        protected override void Awake()
        {
            // The singleton is set before base.Awake so anything the base class triggers during
            // Awake can already reach this instance.
            Instance = this;
            base.Awake();
        }

        protected override void Init()
        {
            base.Init();
            // Every shelf place and box reports selection to this manager, so shelves and boxes
            // added at runtime are never wired.
            foreach (S2_Shelf shelf in m_Shelves)
            {
                foreach (S2_ShelfPlace shelfPlace in shelf.ShelfPlaces)
                {
                    shelfPlace.Selected += OnShelfPlaceSelected;
                }
            }
            foreach (S2_Box box in m_Boxes)
            {
                box.Selected += OnBoxSelected;
            }
            // Both the return path (null place) and the placing path finish through this handler,
            // keeping the box and place links in one spot.
            BoxPutOnShelfPlace += OnBoxPutOnShelfPlace;
            // Places stay locked until a box is picked, so a place click never runs with no
            // selected box.
            SetShelvesPlacesInteractable(false);
        }

        /// <summary>
        /// Akcja wykonywana, gdy uda się położyć pudełko na półkę.
        /// </summary>
        private void OnBoxPutOnShelfPlace(object sender, BoxAndShelfEventArgs e)
        {
            // A null place means the box went back to its start position, so the old link is
            // cleared on both sides; the box must have had a place then.
            if (e.ShelfPlace != null)
            {
                e.ShelfPlace.Box = e.Box;
                e.Box.ShelfPlace = e.ShelfPlace;
            }
            else
            {
                e.Box.ShelfPlace.Box = null;
                e.Box.ShelfPlace = null;
            }
            // Boxes are unlocked only after the move tween ends, so a second move cannot start
            // while one is running.
            SetBoxesInteractable(true);
            SetShelvesPlacesInteractable(false);
            if (m_CurrentlySelectedBox != null)
            {
                m_CurrentlySelectedBox.Deselect();
            }
            m_CurrentlySelectedBox = null;
        }

        /// <summary>
        /// Akcja wykonywana, gdy gracz wybierze dowolne pudełko.
        /// </summary>
        private void OnBoxSelected(object sender, S2_Box.BoxEventArgs e)
        {
            // First pick: a free box unlocks the empty places, while a box already on a shelf is
            // sent straight back.
            if (m_CurrentlySelectedBox == null)
            {
                m_CurrentlySelectedBox = e.Box;
                m_CurrentlySelectedBox.Select();
                if (e.Box.ShelfPlace == null)
                {
                    SetShelvesPlacesInteractable(true);
                }
                else
                {
                    SetShelvesPlacesInteractable(false);
                    SetBoxesInteractable(false);
                    m_CurrentlySelectedBox.Move(m_CurrentlySelectedBox.OriginalPosition, () =>
                    {
                        // The box is taken from the event, not from the field: a push-off by
                        // Verify that ends meanwhile clears the selection.
                        BoxPutOnShelfPlace.Invoke(this, new BoxAndShelfEventArgs(e.Box, null));
                    }).Play();
                }
            }
            else
            {
                // Switching boxes: the free places stay as they were, and a box that is already
                // placed goes back to its start.
                m_CurrentlySelectedBox.Deselect();
                m_CurrentlySelectedBox = e.Box;
                m_CurrentlySelectedBox.Select();
                if (e.Box.ShelfPlace != null)
                {
                    SetShelvesPlacesInteractable(false);
                    SetBoxesInteractable(false);
                    m_CurrentlySelectedBox.Move(m_CurrentlySelectedBox.OriginalPosition, () =>
                    {
                        BoxPutOnShelfPlace.Invoke(this, new BoxAndShelfEventArgs(e.Box, null));
                    }).Play();
                }
            }
        }

        /// <summary>
        /// Akcja wykonywana, gdy gracz wybierze dowolne miejsce na półce.
        /// </summary>
        private void OnShelfPlaceSelected(object sender, S2_ShelfPlace.ShelfPlaceEventArgs e)
        {
            // Any open feedback message is hidden as soon as the player commits to a place.
            if (MessageBoard.Instance.IsShown)
            {
                MessageBoard.Instance.Hide().Play();
            }
            SetBoxesInteractable(false);
            SetShelvesPlacesInteractable(false);
            // Needs a selected box; this holds because places are unlocked only from
            // OnBoxSelected. It is kept here, as a push-off ending meanwhile clears the field.
            S2_Box box = m_CurrentlySelectedBox;
            m_CurrentlySelectedBox.Move(e.ShelfPlace.transform.position, () =>
            {
                BoxPutOnShelfPlace.Invoke(this, new BoxAndShelfEventArgs(box, e.ShelfPlace));
            }).Play();
        }

        /// <summary>
        /// Włączenie / wyłączenie interakcji dla wszystkich miejsca na półkach.
        /// </summary>
        /// <param name="interactable">Czy włączyć interakcję?</param>
        private void SetShelvesPlacesInteractable(bool interactable)
        {
            foreach (S2_Shelf shelf in m_Shelves)
            {
                if (interactable)
                {
                    // Only empty places are unlocked, so two boxes can never share one place.
                    foreach (S2_ShelfPlace shelfPlace in shelf.ShelfPlaces)
                    {
                        if (shelfPlace.Box == null)
                        {
                            shelfPlace.Interactable.AllowToSelect();
                        }
                    }
                }
                else
                {
                    foreach (S2_ShelfPlace shelfPlace in shelf.ShelfPlaces)
                    {
                        shelfPlace.Interactable.DisallowToSelect();
                    }
                }
            }
        }

        /// <summary>
        /// Włączenie / wyłączenie interakcji dla wszystkich boxów.
        /// </summary>
        /// <param name="interactable">Czy włączyć interakcję?</param>
        private void SetBoxesInteractable(bool interactable)
        {
            if (interactable)
            {
                foreach (S2_Box box in m_Boxes)
                {
                    box.Interactable.AllowToSelect();
                }
            }
            else
            {
                foreach (S2_Box box in m_Boxes)
                {
                    box.Interactable.DisallowToSelect();
                }
            }
        }

        /// <summary>
        /// Metoda weryfikująca, czy wszystkie boxy są umieszczone na właściwych miejscach.
        /// </summary>
        public void Verify()
        {
            List<S2_Box> box_WrongPlaced = new List<S2_Box>();

            foreach (S2_Shelf shelf in m_Shelves)
            {
                foreach (S2_ShelfPlace place in shelf.ShelfPlaces)
                {
                    if (place.Box != null)
                    {
                        // Find on a list of Unity objects is compared with null, so a box missing
                        // from CorrectBoxes counts as wrong.
                        if (shelf.CorrectBoxes.Find(x => x == place.Box) == null)
                        {
                            box_WrongPlaced.Add(place.Box);
                        }
                    }
                }
            }

            // Wrong boxes are reported first; the "unplaced" message shows only when every placed
            // box is correct.
            bool areAllBoxesPlaced = true;
            foreach (S2_Box box in m_Boxes)
            {
                if (box.ShelfPlace == null)
                {
                    areAllBoxesPlaced = false;
                    break;
                }
            }

            if (box_WrongPlaced.Count > 0)
            {
                MessageBoard.Instance.Show("Nie wszystkie zadania zostały prawidłowo rozdzielone. Źle skategoryzowane zadania zostały wypchnięte z półek. Umieść je teraz we właściwych miejscach.");
                foreach (S2_Box box in box_WrongPlaced)
                {
                    // Each wrong box returns on its own tween, and the event clears its shelf link
                    // when that tween ends.
                    box.Move(box.OriginalPosition, () =>
                    {
                        BoxPutOnShelfPlace.Invoke(this, new BoxAndShelfEventArgs(box, null));
                    }).Play();
                }
            }
            else if (areAllBoxesPlaced == false)
            {
                MessageBoard.Instance.Show("Pudełka są rozstawione prawidłowo, ale są jeszcze pudełka, które nie zostały umieszczone na półce.");
            }
            else
            {
                InvokeGameFinished();
            }
        }

        // Classes:
        /// <summary>
        /// Klasa reprezentująca argumenty zdarzeń związanych z pudełkiem oraz miejscem na półce.
        /// </summary>
        public class BoxAndShelfEventArgs : EventArgs
        {
            /// <summary>
            /// Konstruktor klasy <see cref="BoxAndShelfEventArgs"/>
            /// </summary>
            /// <param name="box">Pudełko</param>
            /// <param name="shelfPlace">Miejsce na półce</param>
            public BoxAndShelfEventArgs(S2_Box box, S2_ShelfPlace shelfPlace)
            {
                Box = box;
                ShelfPlace = shelfPlace;
            }

            /// <summary>
            /// Pudełko
            /// </summary>
            public S2_Box Box { get; private set; }

            /// <summary>
            /// Miejsce na półce
            /// </summary>
            public S2_ShelfPlace ShelfPlace { get; private set; }
        }
    }
}
