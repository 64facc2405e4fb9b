namespace GarraLix {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The digits of one game, nine to a row in reading order: entry i sits at column i % 9,
    /// row i / 9. A zero is a struck cell.
    /// </summary>
    public class Board {
        /// <summary>
        /// The number of cell buttons; the board never grows past it.
        /// </summary>
        private const int MaxCells = 300;

        private static readonly byte[] ClassicsData = {
            1, 2, 3, 4, 5, 6, 7, 8, 9,
            1, 1, 1, 2, 1, 3, 1, 4, 1,
            5, 1, 6, 1, 7, 1, 8, 1, 9
        };

        private static readonly Random _random = new Random();

        /// <summary>
        /// The digit each cell last held, parallel to Data; struck cells show it as a helper digit.
        /// A board made from saved data starts with zeros for its struck cells.
        /// </summary>
        private List<byte> _helpData;

        /// <summary>
        /// Each entry is { Data, _helpData } as they were before a strike, add or shuffle.
        /// </summary>
        private Stack<byte[][]> _undo = new Stack<byte[][]>();

        private Pair _lastPair;
        private Cell[] _poppedCells;

        public event EventHandler OnChanged = delegate { };
        public event EventHandler OnRowRemoved = delegate { };
        public event EventHandler OnPairRemoved = delegate { };
        public event EventHandler OnHintUsed = delegate { };
        public event EventHandler OnUndo = delegate { };

        public GameRules Rules { get; private set; }
        public List<byte> Data { get; private set; }
        public List<Cell> Cells { get; private set; }
        public int TopVisibleRow { get; set; }
        public int BottomVisibleRow { get; set; }
        public int SelectedCellIndex { get; private set; }
        public bool HelperDigitsAreVisible { get; private set; }

        public int CellCount {
            get { return Data.Count; }
        }

        public int TotalRows {
            get { return (Data.Count + 8) / 9; }
        }

        public int PairsCount {
            get { return FindPairs().Count; }
        }

        public bool HasPairs {
            get { return PairsCount != 0; }
        }

        public bool CanGetHints {
            get { return StandingCount != 0; }
        }

        public bool IsSolved {
            get { return StandingCount == 0; }
        }

        public bool CanAddNewCells {
            get { return Rules.CanAddCells && Data.Count + StandingCount <= MaxCells; }
        }

        public bool CanShuffle {
            get { return Rules.CanShuffle && StandingCount != 0 && Data.Count + StandingCount > MaxCells; }
        }

        public bool CanUndo {
            get { return _undo.Count != 0; }
        }

        private int StandingCount {
            get {
                int count = 0;
                for (int i = 0; i != Data.Count; ++i) {
                    if (Data[i] != 0) {
                        ++count;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// A new game: Classics starts from 1 to 19 written out without zeros, Random and Chaotic
        /// from 27 random digits.
        /// </summary>
        public Board(GameType type) : this(type, type == GameType.Random || type == GameType.Chaotic ? RandomDigits(27) : ClassicsData) {
        }

        public Board(GameType type, byte[] data) {
            Rules = new GameRules(type);
            Data = new List<byte>(data);
            _helpData = new List<byte>(data);
            Cells = new List<Cell>();
            SelectedCellIndex = -1;
        }

        public void Initialize() {
            CreateCells();
            OnChanged(this, EventArgs.Empty);
        }

        public void ClearBoard() {
            for (int i = 0; i != Cells.Count; ++i) {
                Cells[i].Hide();
            }
        }

        /// <summary>
        /// Strikes the selected cell and the given one when they make a pair and returns true;
        /// otherwise the given cell becomes the selected one.
        /// </summary>
        public bool SelectCell(int index) {
            int selected = SelectedCellIndex;
            if (selected == -1 || !IsPair(selected, index)) {
                SelectedCellIndex = index;
                return false;
            }
            SaveUndo();
            Strike(selected);
            Strike(index);
            // The lower row goes first, so the upper row keeps its index.
            int upper = Math.Min(selected, index) / 9;
            int lower = Math.Max(selected, index) / 9;
            RemoveRowIfStruck(lower);
            if (upper != lower) {
                RemoveRowIfStruck(upper);
            }
            SelectedCellIndex = -1;
            OnPairRemoved(this, EventArgs.Empty);
            OnChanged(this, EventArgs.Empty);
            RefreshHelperDigits();
            return true;
        }

        public void DeselectCells() {
            SelectedCellIndex = -1;
        }

        /// <summary>
        /// The first pair after the one last handed out, wrapping round to the first; null when no
        /// pair stands.
        /// </summary>
        public Pair GetNextPair() {
            List<Pair> pairs = FindPairs();
            if (pairs.Count == 0) {
                return null;
            }
            Pair next = pairs[0];
            if (_lastPair != null) {
                for (int i = 0; i != pairs.Count; ++i) {
                    Pair pair = pairs[i];
                    if (pair.First > _lastPair.First || (pair.First == _lastPair.First && pair.Second > _lastPair.Second)) {
                        next = pair;
                        break;
                    }
                }
            }
            _lastPair = next;
            return next;
        }

        public Cell[] Pop(Pair pair) {
            if (_poppedCells != null) {
                _poppedCells[0].NumberView.UnPop();
                _poppedCells[1].NumberView.UnPop();
            }
            OnHintUsed(this, EventArgs.Empty);
            _poppedCells = new Cell[] { Cells[pair.First], Cells[pair.Second] };
            _poppedCells[0].NumberView.Pop();
            _poppedCells[1].NumberView.Pop();
            return _poppedCells;
        }

        /// <summary>
        /// Appends a copy of each standing digit in reading order; Chaotic appends them shuffled.
        /// </summary>
        public void AddNewCells() {
            SaveUndo();
            List<byte> digits = new List<byte>();
            for (int i = 0; i != Data.Count; ++i) {
                if (Data[i] != 0) {
                    digits.Add(Data[i]);
                }
            }
            if (Rules.Type == GameType.Chaotic) {
                Mix(digits);
            }
            for (int i = 0; i != digits.Count; ++i) {
                int index = Data.Count;
                Data.Add(digits[i]);
                _helpData.Add(digits[i]);
                Cells.Add(new Cell(digits[i], new CellPosition(index % 9, index / 9)));
            }
            MonoSingleton<AchievmentManager>.Instance.AddDigitsAdded(digits.Count);
            OnChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the standing digits at random among the cells that hold digits.
        /// </summary>
        public void Shuffle() {
            SaveUndo();
            List<int> indices = new List<int>();
            List<byte> digits = new List<byte>();
            for (int i = 0; i != Data.Count; ++i) {
                if (Data[i] != 0) {
                    indices.Add(i);
                    digits.Add(Data[i]);
                }
            }
            Mix(digits);
            for (int i = 0; i != indices.Count; ++i) {
                int index = indices[i];
                Data[index] = digits[i];
                _helpData[index] = digits[i];
                Cells[index].SetValue(digits[i]);
            }
            OnChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Brings back the digits before the latest strike, add or shuffle, remaking every cell so
        /// removed rows return.
        /// </summary>
        public void UndoGame() {
            byte[][] state = _undo.Pop();
            Data = new List<byte>(state[0]);
            _helpData = new List<byte>(state[1]);
            SelectedCellIndex = -1;
            CreateCells();
            OnUndo(this, EventArgs.Empty);
            OnChanged(this, EventArgs.Empty);
            RefreshHelperDigits();
        }

        /// <summary>
        /// Shows the old digit of each struck cell in rows top to bottom and hides the rest.
        /// </summary>
        public void UpdateHelperDigits(int top, int bottom) {
            for (int i = 0; i != Cells.Count; ++i) {
                int row = i / 9;
                if (row >= top && row <= bottom && Data[i] == 0 && _helpData[i] != 0) {
                    Cells[i].SetHelpSprite(_helpData[i]);
                } else {
                    Cells[i].HideHelpSprite();
                }
            }
            HelperDigitsAreVisible = true;
        }

        /// <summary>
        /// Hides every helper digit; with clearVisible set they also count as no longer shown.
        /// </summary>
        public void HideHelpDigits(bool clearVisible) {
            for (int i = 0; i != Cells.Count; ++i) {
                Cells[i].HideHelpSprite();
            }
            if (clearVisible) {
                HelperDigitsAreVisible = false;
            }
        }

        /// <summary>
        /// Help views do not follow a row that moves up, so they are all put back and shown anew.
        /// </summary>
        private void RefreshHelperDigits() {
            if (HelperDigitsAreVisible) {
                HideHelpDigits(false);
                UpdateHelperDigits(TopVisibleRow, BottomVisibleRow);
            }
        }

        private void CreateCells() {
            ClearBoard();
            Cells.Clear();
            _poppedCells = null;
            for (int i = 0; i != Data.Count; ++i) {
                Cells.Add(new Cell(Data[i], new CellPosition(i % 9, i / 9)));
            }
        }

        private void SaveUndo() {
            _undo.Push(new byte[][] { Data.ToArray(), _helpData.ToArray() });
        }

        private void Strike(int index) {
            Data[index] = 0;
            Cells[index].SetValue(0);
        }

        /// <summary>
        /// Removes the row when all its cells are struck; only the last row can be shorter than
        /// nine.
        /// </summary>
        private void RemoveRowIfStruck(int row) {
            int start = row * 9;
            int end = Math.Min(start + 9, Data.Count);
            for (int i = start; i != end; ++i) {
                if (Data[i] != 0) {
                    return;
                }
            }
            for (int i = start; i != end; ++i) {
                Cells[i].Hide();
            }
            Data.RemoveRange(start, end - start);
            _helpData.RemoveRange(start, end - start);
            Cells.RemoveRange(start, end - start);
            for (int i = start; i != Cells.Count; ++i) {
                Cells[i].MoveRowUp();
            }
            OnRowRemoved(this, EventArgs.Empty);
        }

        private bool IsPair(int a, int b) {
            int first = Math.Min(a, b);
            int second = Math.Max(a, b);
            List<Pair> pairs = FindPairs();
            for (int i = 0; i != pairs.Count; ++i) {
                if (pairs[i].First == first && pairs[i].Second == second) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// All standing pairs in reading order. Each standing cell is matched with the next
        /// standing cell in reading order and the next standing cell below it in its column.
        /// </summary>
        private List<Pair> FindPairs() {
            List<Pair> pairs = new List<Pair>();
            for (int i = 0; i != Data.Count; ++i) {
                if (Data[i] == 0) {
                    continue;
                }
                int next = i + 1;
                while (next < Data.Count && Data[next] == 0) {
                    ++next;
                }
                AddIfMatch(pairs, i, next);
                int below = i + 9;
                while (below < Data.Count && Data[below] == 0) {
                    below += 9;
                }
                if (below != next) {
                    AddIfMatch(pairs, i, below);
                }
            }
            return pairs;
        }

        private void AddIfMatch(List<Pair> pairs, int first, int second) {
            if (second < Data.Count && (Data[first] == Data[second] || Data[first] + Data[second] == 10)) {
                pairs.Add(new Pair(first, second));
            }
        }

        private static byte[] RandomDigits(int count) {
            byte[] digits = new byte[count];
            for (int i = 0; i != count; ++i) {
                digits[i] = (byte)_random.Next(1, 10);
            }
            return digits;
        }

        private static void Mix(List<byte> digits) {
            for (int i = digits.Count - 1; i > 0; --i) {
                int j = _random.Next(i + 1);
                byte digit = digits[i];
                digits[i] = digits[j];
                digits[j] = digit;
            }
        }
    }
}
