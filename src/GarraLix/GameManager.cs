/*
 * Runs the game session. On Awake it gathers the other singleton managers, notes whether a saved
 * game exists, subscribes to store and camera events and enters the first state. Each game is a
 * Board, built new, loaded from the save or made from help data. InitNewBoard hooks the board's
 * events so every change is copied into the fixed pool of sprite buttons, the achievements and the
 * camera. ChangeState is the main transition: it saves when leaving Play for Pause or Exit, drops
 * a solved board after Won, hides hint arrows, refreshes the GUI and toggles the number grid. Taps
 * on sprite buttons arrive in SelectCell, which selects a cell, deselects it, or completes a move
 * and checks for a win.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace GarraLix {
	/// <summary>
	/// Per-frame work runs in the UpdateManager override. The other managers are fetched from their
	/// MonoSingleton instances in Awake, before any of them is used.
	/// </summary>
	public class GameManager : MonoSingleton<GameManager> {

		#region SettingsState

		/// <summary>
		/// Holds the current state, game type, game timer, saved-game flag, pair count and ads
		/// flags that this class reads and writes.
		/// </summary>
		public GameStateAsset GameStateAsset;
		public SettingsStateAsset SettingsStateAsset;
		public AchievmentStateAsset AchievmentStateAsset;
		/// <summary>
		/// Supplies the camera's row range (TopRow, BottomRow, CurrentRow, RowsUp, RowsDown), used
		/// to place hint arrows and to tell the board which rows are visible.
		/// </summary>
		public CameraStateAsset CameraStateAsset;

		/// <summary>
		/// Guards SelectCell against handling a tap while another is still being processed. It
		/// defaults to false, so taps before Awake finishes are ignored.
		/// </summary>
		private bool _safeToSelect;

		#endregion

		/// <summary>
		/// Set once in Awake from Numbers and passed to the resource manager when the cells are
		/// created.
		/// </summary>
		public Transform NumbersTransform { get; private set; }

		/// <summary>
		/// Доска
		/// </summary>
		private Board _board;

		/// <summary>
		/// Для инициализации
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Менеджер сохранения
		/// </summary>
		private SaveManager _saveManager;

		/// <summary>
		/// Менеджер звуков
		/// </summary>
		private ResourceManager _resourceManager;

		/// <summary>
		/// Менеджер GUI
		/// </summary>
		private GUIManager _guiManager;

		/// <summary>
		/// Менеджер камеры
		/// </summary>
		private CameraManager _cameraManager;

		/// <summary>
		/// Менеджер достижений
		/// </summary>
		private AchievmentManager _achievmentManager;

		/// <summary>
		/// Менеджер рекламы
		/// </summary>
		private AdsManager _adsManager;

		/// <summary>
		/// Менеджер покупок
		/// </summary>
		private StoreManager _storeManager;

		/// <summary>
		/// Сиплошная ячейка
		/// </summary>
		public GameObject ButtonsGO;


		/// <summary>
		/// Root of the number grid. ChangeState shows it only in Play, leaves it unchanged for New
		/// and hides it in every other state.
		/// </summary>
		public GameObject Numbers;


		#region Timers
		/// <summary>
		/// Таймер сохранения игры
		/// </summary>
		private Timer _saveTimer;
		/// <summary>
		/// Fires ShowFreeHint after 25 seconds. BoardChanged and ShowPairHint reset it, and it only
		/// advances in Play with hints enabled, so a free hint needs 25 seconds of play with no
		/// board change.
		/// </summary>
		private Timer _hintTimer;
		#endregion

		#region ArrowsLogic
		/// <summary>
		/// Массив стрелок (всегда ровно 2 всегда)
		/// </summary>
		private SpriteArrow[] _arrows;

		/// <summary>
		/// Ячейки, образующие пару
		/// </summary>
		private Cell [] _poppedPair;

		/// <summary>
		/// Показавать ли стрелки
		/// </summary>
		private bool _showArrows;

		/// <summary>
		/// Время показа стрелок [сек]
		/// </summary>
		private float _arrowsTime;
		#endregion


		/// <summary>
		/// Кнопки (всегда 300) для их проверки и вычисления, куда нажал юзер
		/// </summary>
		[SerializeField]
		private SpriteButton [] _spriteButtons;

		/// <summary>
		/// Объект выбора
		/// </summary>
		private ICellView _selectionObject;
		private int _selectionIndex;


		/// <summary>
		/// Null until a game is started, loaded or built for help. It is set back to null when a
		/// solved Won state is left.
		/// </summary>
		public Board Board {
			get { return _board; }
		}

		public bool HelperDigistAreVisible { get { return _board.HelperDigitsAreVisible; } }

		public GameRules Rules {
			get { return _board.Rules; }
		}

		/// <summary>
		/// Первый запуск
		/// </summary>
		public bool FirstRun {
			get;
			private set;
		}



		/// <summary>
		/// On Android the physical size comes from pixels divided by dpi. For example, 1080x1920 at
		/// 420 dpi gives 2.57 x 4.57 inches, a diagonal of about 5.24, which is below 6.5, so the
		/// device is not a tablet and Awake locks portrait. If Screen.dpi reports 0, the sizes
		/// become infinite and the device counts as a tablet. Every other platform counts as a
		/// tablet, so its orientation is never forced.
		/// </summary>
		private static bool IsTablet() {
			if (Application.platform == RuntimePlatform.Android) {
				float dpi = Screen.dpi;
				float width = Screen.width / dpi;
				float height = Screen.height / dpi;
				float diagonal = Mathf.Sqrt(width * width + height * height);
				if (diagonal >= 6.5f) {
					return true;
				} else {
					return false;
				}
			} else {
				return true;
			}
		}

		/// <summary>
		/// Initialize
		/// </summary>
		private void Awake() {
			// Awake can be reached again for the same object, and this return keeps the event
			// subscriptions and managers from being set up twice.
			if (_initialized) {
				return;
			} 
				
			Debug.Log("01 GameManager Initialize");

			if(!IsTablet())
				Screen.orientation = ScreenOrientation.Portrait;

			// Reserves room for 1500 tweeners and 10 sequences up front.
			DOTween.Init(true).SetCapacity(1500, 10);
			GameStateAsset.CurrentState = GameState.Menu;
			NumbersTransform = Numbers.transform;
			_arrows = new SpriteArrow[2];

			// Every sprite button routes its taps to SelectCell, which receives the tapped Cell as
			// the sender.
			foreach (SpriteButton item in _spriteButtons) {
				item.OnSelect += SelectCell;
			}

			// Saves every 300 seconds of play. Both timers only advance from UpdateManager while
			// in Play.
			_saveTimer = new Timer(300f, SaveGame);
			_hintTimer = new Timer(25f, ShowFreeHint);

			_achievmentManager = MonoSingleton<AchievmentManager>.Instance;
			_saveManager = MonoSingleton<SaveManager>.Instance;
			_adsManager = MonoSingleton<AdsManager>.Instance;
			_guiManager = MonoSingleton<GUIManager>.Instance;
			_cameraManager = MonoSingleton<CameraManager>.Instance;
			_resourceManager = MonoSingleton<ResourceManager>.Instance;
			_storeManager = MonoSingleton<StoreManager>.Instance;

			// The store and save managers are initialized before HasSaveData is read. HasLoad is
			// raised only when the saved game holds non-empty data.
			_storeManager.Initialize();
			_saveManager.Initialize(); //Load data

			if (_saveManager.HasSaveData) {
				GameContainer game = _saveManager.SaveData.Game;
				if (game.Data != null && game.Data.Length != 0) {
					GameStateAsset.HasLoad = true;
				}
			}

			// The GUI and camera are initialized before the resource manager creates the cells and
			// before the event handlers below are attached.
			_guiManager.Initialize();
			_cameraManager.Initialize();

			//создание ячеек
			_resourceManager.Initialize(NumbersTransform);
			_resourceManager.SetColors();

			// On a failed purchase the ads come back: the purchase button is shown, the bars and
			// camera are resized, and then ads are initialized.
			_storeManager.OnPurchaseFail += delegate {
				Debug.Log("ADS");
				GameStateAsset.NoAds = false;
				GameStateAsset.ShowAdsButton = true;
				_guiManager.MainMenuPurchaseAdsButton.SetActive(true);
				_guiManager.UpdateTopAndBottomBars(true);
				_cameraManager.UpdateScreenSize();
				_adsManager.Initialize();
			};
			// On a successful purchase the ads are hidden along with the purchase button, and the
			// layout is resized the same way.
			_storeManager.OnPurchaseOk += delegate {
				Debug.Log("NO ADS");
				GameStateAsset.NoAds = true;
				GameStateAsset.ShowAdsButton = false;
				_adsManager.HideAdds();
				_guiManager.MainMenuPurchaseAdsButton.SetActive(false);
				_guiManager.UpdateTopAndBottomBars(true);
				_cameraManager.UpdateScreenSize();
			};

			// When scrolling stops, helper digits are shown (only in Play) and the board's visible
			// row range is synced to the camera.
			_cameraManager.OnCameraStop += delegate {
				ShowHelperDigits();
				if (_board != null) {
					_board.TopVisibleRow = CameraStateAsset.TopRow;
					_board.BottomVisibleRow = CameraStateAsset.BottomRow;
				}
			};
			// While scrolling, helper digits are hidden and the arrows are re-checked against the
			// new visible rows.
			_cameraManager.OnCameraMove += delegate {
				if (_board != null) {
					_board.HideHelpDigits(true);
				}
				UpdateArrows();
			};
			// Picks the first state: the help screens when FirstRun is set, otherwise the menu.
			if (FirstRun) {
				ChangeState(GameState.Help);
			} else {
				ChangeState(GameState.Menu);
			}
		
			// Both flags are set last, so taps are accepted only once setup is complete.
			_initialized = true;
			_safeToSelect = true;
		}


		#region GameSaveLoad
		/// <summary>
		/// Загрузить игру
		/// </summary>
		public void LoadGame() {
			// Does nothing unless a saved game was flagged in Awake or by SaveGame.
			if (!GameStateAsset.HasLoad) {
				return;
			}
			_resourceManager.PlayNew();

			// Any current board and its button links are cleared before the saved board is built.
			// The saved elapsed time is then restored into a new game timer.
			if (_saveManager.HasSaveData) {
				if (_board != null) {
					_board.ClearBoard();
					SpriteButtonsCleanup();
				}
				GameContainer game = _saveManager.SaveData.Game;
				if (game.Data != null && game.Data.Length != 0) {
					_board = new Board(game.Type, game.Data);
					InitNewBoard();
					this.GameStateAsset.GameTimer = new Timer(game.GameTime);
					GameStateAsset.HasLoad = true;
				}
			}
			// Needs _board to have been set by the load above, because the game type is read back
			// from the loaded board's rules.
			this.GameStateAsset.GameType =  this._board.Rules.Type;
			ChangeState(GameState.Play);
			_cameraManager.ScrollDown();
		}
		#endregion

		/// <summary>
		/// Handlers are attached before Initialize, so any OnChanged it raises already reaches
		/// BoardChanged. A removed row scrolls the camera up one row and counts a line, removed
		/// pairs are recorded with the elapsed seconds, a used hint hides the arrows and undos are
		/// counted.
		/// </summary>
		private void InitNewBoard() {
			_board.OnChanged += delegate {
				BoardChanged();
			};
			_board.OnRowRemoved += delegate {
				_cameraManager.MoveRowUp();
				_achievmentManager.AddLine();
			};
			_board.OnPairRemoved += delegate {
				_achievmentManager.AddPair(GameStateAsset.GameTimer.TotalSeconds);
			};
			_board.OnHintUsed += delegate {
				HideArrows();
			};
			_board.OnUndo += delegate {
				_achievmentManager.AddUndo();
			};
			_board.Initialize();
		}

		#region NewGames
		/// <summary>
		/// Начать принудительно новую игру
		/// </summary>
		public void ForcedNewGame() {
			// Starts the type stored in GameStateAsset and bypasses the New confirmation state.
			NewGame(GameStateAsset.GameType, true);
		}

		/// <summary>
		/// Начать классическую игру
		/// </summary>
		public void NewClassicGame() {
			NewGame(GameType.Classics);
		}

		/// <summary>
		/// Начать новую рандомную игру
		/// </summary>
		public void NewRandomGame() {
			NewGame(GameType.Random);
		}

		/// <summary>
		/// Начать хаотическую игру
		/// </summary>
		public void NewChaoticGame() {
			NewGame(GameType.Chaotic);
		}


		/// <summary>
		/// Начать новую игру
		/// </summary>
		/// <param name="type">Тип новой игры</param>
		private void NewGame(GameType type, bool force = false) {
			// When a saved game exists and force is not set, this only records the chosen type and
			// switches to New; ForcedNewGame later starts that stored type. Otherwise it starts
			// right away.
			_cameraManager.Clear();
			if (!force && GameStateAsset.HasLoad) {
				GameStateAsset.GameType = type;
				ChangeState(GameState.New);
				_cameraManager.ScrollDown();
				return;
			}
			_resourceManager.PlayNew();

			_achievmentManager.AddGamesStarted();

			// A fresh game timer is created and the old board and buttons are cleared before the
			// new board is built. The game type is reported to analytics as its integer value.
			GameStateAsset.GameTimer = new Timer();
			GameStateAsset.GameType = type;

			if (_board != null) {
				_board.ClearBoard();
				SpriteButtonsCleanup();
			}
			_board = new Board(type);
			InitNewBoard();
			AnalyticsEvent.LevelStart((int)type);

			ChangeState(GameState.Play);
		}
		#endregion

		#region Help
		/// <summary>
		/// Запустить очередной игру-помощь
		/// </summary>
		/// <param name="index">0...*</param>
		public void StartHelpGame(int index) {
			// An index at or past the end of HelpData builds no board and hides the grid. The GUI
			// is refreshed in both cases.
			if (_board != null) {
				_board.ClearBoard();
				SpriteButtonsCleanup();
			}
			if (index >= GameConstants.HelpData.Length) {
				Numbers.SetActive(false);
				UpdateGUI(true);
				return;
			}
			_board = new Board(GameType.Help, GameConstants.HelpData[index]);
			InitNewBoard();
			Numbers.SetActive(true);
			UpdateGUI(true);
		}
		#endregion

		#region Board
		/// <summary>
		/// Изменения в доске
		/// </summary>
		private void BoardChanged() {
			// Resetting the hint timer here means a free hint only follows 25 seconds without
			// changes.
			_hintTimer.ResetTrigger();
			_cameraManager.SetTotalRows(_board.TotalRows);

			_board.TopVisibleRow = CameraStateAsset.TopRow;
			_board.BottomVisibleRow = CameraStateAsset.BottomRow;

			// Maps each board index to the sprite button with the same index, and a zero in Data
			// links the button to no cell. For example, when the board shrinks from 45 to 36
			// cells, buttons 0–35 are refilled and SpriteButtonsTruncate clears 36–44. CellCount
			// must not exceed the number of sprite buttons, or SpriteButtonsSetCell throws.
			int count = _board.CellCount;
			for (int item = 0; item != count; item++) {
				var cell = _board.Data[item] == 0 ? null : _board.Cells[item];
				SpriteButtonsSetCell(item, cell);
			}
			SpriteButtonsTruncate(count);
			GameStateAsset.PairsCount = _board == null ? 0 : _board.PairsCount;
		}
		#endregion

		#region Arrows
		/// <summary>
		/// Скрыть стрелки
		/// </summary>
		private void HideArrows() {
			// Returns both arrows to their pool and clears the hint state. With no arrows shown,
			// it only resets the flags.
			for (int item = 0; item != 2; item++) {
				if (_arrows[item] != null) {
					_arrows[item].PutBack();
					_arrows[item] = null;
				}
			}
			_showArrows = false;
			_poppedPair = null;
		}

		/// <summary>
		/// Возвращает нужную стрелку
		/// </summary>
		/// <param name="cell">Ячейка за которой ухаживала стрелка</param>
		/// <returns>Стрелка </returns>
		private SpriteArrow GetArrow(Cell cell) {
			// Rows are 185 units apart. A cell above CurrentRow gets an up arrow at y = RowsUp *
			// 185 (RowsUp 4 gives 740); any other cell gets a down arrow at y = -RowsDown * 185.
			// The arrow stores its row so UpdateArrows can check it later.
			float stepRow = 185f;
			int firstVisibleRow = CameraStateAsset.CurrentRow;
			SpriteArrow tempArrow;

			int tempRow = cell.Row;
			Vector3 position = new Vector3(cell.NumberView.Position.x, 0, 100);
			if (tempRow < firstVisibleRow) { //то ячейка выше

				tempArrow = _resourceManager.GetUpArrow();
				position.y = CameraStateAsset.RowsUp * stepRow;
			} else { //то ячейка ниже
				tempArrow = _resourceManager.GetDownArrow();
				position.y = -CameraStateAsset.RowsDown * stepRow;
			}
			tempArrow.SetRow(tempRow);
			tempArrow.Transform.localPosition = position;
			return tempArrow;
		}

		/// <summary>
		/// Обновление стрелок
		/// </summary>
		private void UpdateArrows() {
			// Requires _poppedPair to hold two cells whenever _showArrows is set, as PopPair
			// arranges.
			if (!_showArrows) {
				return;
			}

			for (int item = 0; item != 2; item++) {
				// A missing arrow is created without checking visibility. A later call hides it if
				// its row is on screen.
				if (_arrows[item] == null) {
					_arrows[item] = GetArrow(_poppedPair[item]);
				} else {
					int tempRow = _arrows[item].Row;
					if (CameraStateAsset.RowOffScreen(tempRow)) {
						// If the off-screen cell is still in the arrow's direction, the arrow is
						// shown. If the camera has passed it, the arrow is swapped for one
						// pointing the other way.
						if (CameraStateAsset.RowDirection(tempRow) == _arrows[item].Direction) {
							_arrows[item].SetActive(true);
						} else {
							_arrows[item].PutBack();
							_arrows[item] = GetArrow(_poppedPair[item]);
						}

					} else {
						_arrows[item].SetActive(false);
					}
				}
			}
		}
		#endregion

		#region Updates
		/// <summary>
		/// Обновить пользовательский ввод
		/// </summary>
		private void UpdateInput() {
			// Menu pauses only during play. Escape works as "back": Help goes to the menu, Won
			// starts another game of the same type, Play saves and exits, New goes to the menu,
			// Menu quits the app, and any other state returns to Play.
			if (Input.GetKeyDown(KeyCode.Menu)) {
				if (GameStateAsset.CurrentState == GameState.Play) {
					ChangeState(GameState.Pause);
					_resourceManager.PlayTick();
				}
			} else if (Input.GetKeyDown(KeyCode.Escape)) {
				_resourceManager.PlayTick();
				switch (GameStateAsset.CurrentState) {
					case GameState.Help:
						ResetHelpAndPlay();
						break;
					case GameState.Won:
						RestartGame();
						break;
					case GameState.Play:
						ExitCurrentGame();
						break;
					case GameState.New: {
							ChangeState(GameState.Menu);
							break;
						}
					case GameState.Menu: {
							ExitGame();
							break;
						}
					default: {
							ChangeState(GameState.Play);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Показать помощник цифр если мы в режиме игры
		/// </summary>
		private void ShowHelperDigits() {
			// Assumes a board exists whenever the state is Play.
			if (GameStateAsset.CurrentState == GameState.Play) {
				_board.UpdateHelperDigits(CameraStateAsset.TopRow, CameraStateAsset.BottomRow);
			}
		}

		/// <summary>
		/// Обновление данны в конкретном состоянии
		/// </summary>
		protected override void UpdateManager() {
			// Input is read in every state. The save, game and hint timers and the arrow countdown
			// advance only in Play, so they are paused in menus.
			UpdateInput();

			if (GameStateAsset.CurrentState != GameState.Play) {
				return;
			}
			//--------Saves------------
			_saveTimer.Update();
			//--------Infos------------
			GameStateAsset.GameTimer.Update();
			//--------Hints------------
			float deltaTick = Time.deltaTime;
			// Counts down the 10 seconds set by PopPair by frame time, and hides the arrows once
			// the value drops below zero.
			if (_showArrows) {
				_arrowsTime -= deltaTick;

				if (_arrowsTime < 0f) {
					HideArrows();
				} else {
					UpdateArrows();
				}
			}
			if (SettingsStateAsset.ShowHints) {
				_hintTimer.Update();
			}
		}
		#endregion


		/// <summary>
		/// Поп пары
		/// </summary>
		private void PopPair() {
			// Pop returns the two cells of the next pair. The arrows point to them for 10 seconds
			// of play.
			Pair tempPair = _board.GetNextPair();
			_poppedPair = _board.Pop(tempPair);
			_showArrows = true;
			_arrowsTime = 10f;
			UpdateArrows();
		}


		/// <summary>
		/// Показать пару (бесплатую)
		/// </summary>
		private void ShowFreeHint() {
			ShowPairHint(true);
		}

		/// <summary>
		/// Does nothing when the board cannot give hints. A free hint from the timer only pops a
		/// pair if one exists and is not counted. A requested hint is counted, and when no pair is
		/// left it prompts to add cells or, if adding is not possible, to shuffle.
		/// </summary>
		public void ShowPairHint(bool isFree = false) {
			_hintTimer.ResetTrigger();
			if (_board.CanGetHints) {
				if (isFree) {
					if (_board.HasPairs) {
						PopPair();
					}
					return;
				} else {
					_achievmentManager.AddHint();
				}
				bool canAddNewCells = false;
				bool canShuffle = false;
				if (_board.HasPairs) {
					PopPair();
				} else {
					if (_board.CanAddNewCells) {
						canAddNewCells = true;
					} else {
						canShuffle = true;
					}
				}
				UpdateGUI();
				if (canShuffle) {
					_guiManager.ShowShuffleGUI(true);
				} else {
					if (canAddNewCells) {
						// Until Rate has set AlreadyRated, a Hints count of 0, 100, 200 and so on
						// shows the rating prompt instead of the add prompt.
						if (!PlayerPrefs.GetBool("AlreadyRated") && AchievmentStateAsset.Hints % 100 == 0) {
							_guiManager.ShowPleaseRate();
							return;
						}
						_guiManager.ShowPressAddGUI(true);
					}
				}
			}
		}
		#region Controls
		/// <summary>
		/// Добавить или перемешать
		/// </summary>
		public void AddNewCells() {
			// The current selection is dropped first. Adding cells takes priority over shuffling,
			// and a shuffle scrolls the camera up before it runs. Only the buttons are refreshed,
			// not the whole GUI.
			Deselect();
			if (_board.CanAddNewCells) {
				_board.AddNewCells();
				_guiManager.ShowPressAddGUI(false);
			} else if (_board.CanShuffle) {
				_cameraManager.ScrollUp();
				_board.Shuffle();
				_guiManager.ShowShuffleGUI(false);
			}
			UpdateGUI(false);
		}
		/// <summary>
		/// Убрать выделенный объект
		/// </summary>
		private void Deselect() {
			// Hides the selection marker and clears the board's selected cell.
			if (_selectionObject != null) {
				_selectionObject.Hide();
				_selectionObject = null;
			}
			_board.DeselectCells();
		}
		/// <summary>
		/// Нажатие пользователя на ячейку
		/// </summary>
		private void SelectCell(object sender, EventArgs e) {
			// Taps count only in Play or Help.
			if (GameStateAsset.CurrentState != GameState.Play) {
				if(GameStateAsset.CurrentState != GameState.Help)
					return;
			}
			if (_safeToSelect) {
				Cell tempCell = sender as Cell;

				_resourceManager.PlayTick();
				tempCell.NumberView.Press();
				_safeToSelect = false;

				int cellIndex = tempCell.Index;
				// Tapping the selected cell again deselects it. When SelectCell returns true, the
				// move is treated as done: the arrows and selection are cleared and the game is
				// checked for a win. Otherwise the marker, taken from the pool once, moves to the
				// tapped cell.
				if (_board.SelectedCellIndex == cellIndex) {
					Deselect();
				} else if (_board.SelectCell(cellIndex)) {
					UpdateGUI(false);
					HideArrows();
					Deselect();
					if (_board.IsSolved) {
						Won();
					}
				} else {
					if (_selectionObject == null) {
						_selectionObject = _resourceManager.GetNextSelection() as CellView;
					}
					_selectionObject.SetCellPosition(tempCell.Position);
				}
				_safeToSelect = true;
			}
		}
		#endregion

		#region States

		/// <summary>
		/// Кнопка продолжить
		/// </summary>
		public void ResetHelpAndPlay() {
			// Resets the help GUI and returns to the menu.
			_guiManager.ResetHelp();
			ChangeState(GameState.Menu);
		}

		/// <summary>
		/// Показать следующую гуи помощь
		/// </summary>
		public void ShowNextHelp() {
			// Returns to the menu when the GUI has no further help page.
			if (!_guiManager.ShowHelpGUI(true)) {
				ChangeState(GameState.Menu);
			}	
		}
		/// <summary>
		/// Старт игрового помощника
		/// </summary>
		public void StartHelp() {
			// Sets Help directly instead of through ChangeState, so nothing is saved here. The
			// camera is moved back to the origin.
			HideArrows();
			GameStateAsset.CurrentState = GameState.Help;
			UpdateGUI();
			_cameraManager.GameCamera.transform.position = new Vector3(0f, 0f, -1000f);
			if (GameStateAsset.CurrentState != GameState.Help) {
				Numbers.SetActive(false);
			}
			ShowNextHelp();
		}
		/// <summary>
		/// Перейти в настройки
		/// </summary>
		public void SetStateToSettings() {
			ChangeState(GameState.Settings);
		}
		/// <summary>
		/// Установить состояние паузы
		/// </summary>
		public void SetStateToPause() {
			ChangeState(GameState.Pause);
		}
		/// <summary>
		/// Вернуться в изначальное положение игры если мы не сменили состояние
		/// </summary>
		public void SetStateToPlay() {
			ChangeState(GameState.Play);
		}


		public void SetStateToMenu() {
			ChangeState(GameState.Menu);
		}

		/// <summary>
		/// Читаем политику конфиденциальности
		/// </summary>
		public void ShowPrivacyPolicy() {
			// Opens the privacy policy page in the system browser.
			Application.OpenURL("https://www.appodeal.com/privacy-policy");
		}

		public void SetStateToAchievments() {
			// The achievements GUI is filled before the state change, so UpdateGUI shows it
			// already updated.
			_guiManager.ShowAchievmentsGUI();
			ChangeState(GameState.Achievments);
		}
		/// <summary>
		/// Сменить состояние
		/// </summary>
		/// <param name="newState">Новое состояние</param>
		public void ChangeState(GameState newState) {
			// The save must happen before CurrentState changes, because SaveGame picks its branch
			// from the current state. Leaving a solved Won state drops the board, so UpdateGUI
			// then disables all board buttons.
			if (GameStateAsset.CurrentState == GameState.Play) {
				if (newState == GameState.Pause || newState == GameState.Exit) {
					SaveGame();
				}
			} else if (GameStateAsset.CurrentState == GameState.Won && _board.IsSolved) {
				_board.ClearBoard();
				_board = null;
			}
			HideArrows();
			GameStateAsset.CurrentState = newState;
			UpdateGUI();

			// The grid is shown only for Play. Menu also moves the camera to y = 555, New leaves
			// the grid as it is, and every other state hides it.
			switch (newState) {
				case GameState.Play: {
						Numbers.SetActive(true);
						break;
					}
				case GameState.Pause: {
						Numbers.SetActive(false);
						break;
					}
				case GameState.Menu: {
						_cameraManager.GameCamera.transform.position = new Vector3(0f, 555f, -1000f);
						Numbers.SetActive(false);
						break;
					}
				case GameState.New: {
						break;
					}
				default: {
						Numbers.SetActive(false);
						break;
					}
			}
		}

		/// <summary>
		/// Выйграли
		/// </summary>
		private void Won() {
			// In Help a solved board simply moves on to the next help page.
			SpriteButtonsCleanup();
			if (GameStateAsset.CurrentState == GameState.Help) {
				ShowNextHelp();
				return;
			}
			AnalyticsEvent.LevelComplete ((int)_board.Rules.Type);
			string kEventName = "game_won";

			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add("game_type", _board.Rules.Type);
			eventData.Add("time_elapsed", GameStateAsset.GameTimer.TotalSeconds);

			AnalyticsEvent.Custom(kEventName, eventData);
			// Sets Won directly. SaveGame then takes its Won branch and saves no board, and
			// clearing HasLoad lets the next NewGame start without confirmation.
			GameStateAsset.CurrentState = GameState.Won;
			Numbers.SetActive(false);
			_achievmentManager.Won(GameStateAsset.GameTimer.TotalSeconds);
			_resourceManager.PlayTada();

			//Save game is win
			SaveGame();
			GameStateAsset.HasLoad = false;
			UpdateGUI();
		}



		#endregion

		/// <summary>
		/// Рейтинг
		/// </summary>
		public void Rate() {
			// Opens the store page and sets AlreadyRated, which stops the rating prompt in
			// ShowPairHint.
			Application.OpenURL("market://details?id=com.example.numbergame");
			PlayerPrefs.SetBool("AlreadyRated", true);
		}

		/// <summary>
		/// Социальные сети
		/// </summary>
		public void Social() {
			// Russian, Ukrainian and Belarusian system languages open one social page; every other
			// language opens another.
			switch (Application.systemLanguage) {
				case SystemLanguage.Russian:
				case SystemLanguage.Ukrainian:
				case SystemLanguage.Belarusian:
					Application.OpenURL("http://www.vk.com/examplegame");
					break;
				default:
					Application.OpenURL("https://www.facebook.com/examplegame");
					break;
			}

		}
		#region GUI and Buttons
		/// <summary>
		/// отменить предыдущий шаг
		/// </summary>
		public void Undo() {
			// Acts only when undo is possible, and drops the selection first.
			if (_board.CanUndo) {
				Deselect();
				_board.UndoGame();
				UpdateGUI(false);
			}
		}

		/// <summary>
		/// Обновление GUI
		/// </summary>
		/// <param name="stateChanged">Изменилось ли состояние</param>
		private void UpdateGUI(bool stateChanged = true) {
			// With no board, all four buttons are off. Otherwise the first flag is true when the
			// rules forbid shuffling or adding cells; for example, CanShuffle true with
			// CanAddCells false gives true. The full GUI refresh runs only when stateChanged is
			// set.
			if (_board == null) {
				_guiManager.UpdateButtons(false, false, false, false);
			} else {
				bool canShuffle = !Rules.CanShuffle || !Rules.CanAddCells;
				_guiManager.UpdateButtons(canShuffle, _board.CanShuffle, _board.CanUndo, _board.CanGetHints);
			}
			if (stateChanged) {
				_guiManager.UpdateGUI();
			}
		}

		/// <summary>
		/// Вернуться в меню
		/// </summary>
		public void ExitCurrentGame() {
			// Saves while still in Play, then switches to Exit.
			SaveGame();
			ChangeState(GameState.Exit);
		}

		/// <summary>
		/// Начать игру заново без подтверждения
		/// </summary>
		/// <param name="ask">Запросить подтверждения</param>
		public void RestartGame(bool ask = false) {
			// From Play, SaveGame sets HasLoad, so a restart without ask goes to the New state
			// rather than starting. After Won, HasLoad is already false and the new game starts at
			// once.
			SaveGame();
			if (ask) {
				ChangeState(GameState.Exit);
			} else {
				NewGame(GameStateAsset.GameType);
			}
		}

		/// <summary>
		/// Выход из игры
		/// </summary>
		public void ExitGame() {
			Application.Quit();
		}
		#endregion

		#region Save
		/// <summary>
		/// Play and Exit store the board and mark a saved game. Won saves with no board. Any other
		/// state saves nothing.
		/// </summary>
		private void SaveGame() {
			switch (GameStateAsset.CurrentState) {
				case GameState.Play:
				case GameState.Exit: {
						GameStateAsset.HasLoad = true;
						Debug.Log("Save game");
						_saveManager.Save(_board);
						break;
					}
				case GameState.Won: {
						Debug.Log("Save game");
						_saveManager.Save(null);
						break;
					}
			}
		}
		#endregion

		#region ApplicationLifeCycle
		/// <summary>
		/// Событие приложения в фоне
		/// </summary>
		public void OnApplicationPause(bool isPause) {
		}

		/// <summary>
		/// Событие фокуса приложения
		/// </summary>
		public void OnApplicationFocus(bool isPause) {
			// Saves when focus is lost, that is, when the argument is false.
			if (!isPause) {
				SaveGame();
			}
		}

		/// <summary>
		/// Выход из приложения
		/// </summary>
		public void OnApplicationQuit() {
			// Has effect only in Play, Exit or Won, as SaveGame decides.
			SaveGame();
		}
		#endregion

		#region SettingsMethods
		/// <summary>
		/// Переключить подсказки
		/// </summary>
		public void SwitchHints() {
			// UpdateManager reads ShowHints every frame, so turning hints off stops the free-hint
			// timer at once. The other toggles below only flip their flags.
			SettingsStateAsset.ShowHints = !SettingsStateAsset.ShowHints;
		}

		/// <summary>
		/// Переключить звуки
		/// </summary>
		public void SwitchSounds() {
			SettingsStateAsset.Sounds = !SettingsStateAsset.Sounds;
		}

		/// <summary>
		/// Переключить вибрацию
		/// </summary>
		public void SwitchVibration() {
			SettingsStateAsset.Vibration = !SettingsStateAsset.Vibration;
		}

		/// <summary>
		/// Переключить правила игры
		/// </summary>
		public void SwitchShowRules() {
			SettingsStateAsset.ShowRules = !SettingsStateAsset.ShowRules;
		}

		/// <summary>
		/// Переключить ночной режим
		/// </summary>
		public void SwitchNight() {
			SettingsStateAsset.NightMode = !SettingsStateAsset.NightMode;
		}
		#endregion

		#region SpriteButtons
		/// <summary>
		/// Очистка кнопок (если объект удаляется)
		/// </summary>
		private void SpriteButtonsCleanup() {
			// Unlinks every button, whatever the size of the board.
			int count = _spriteButtons.Length;
			for (int item = 0; item != count; item++)
				_spriteButtons[item].SetCell(null);
		}
		/// <summary>
		/// Задать ячейку в кнопочную ячейку
		/// </summary>
		/// <param name="index">Житекущее положение на доске offset % CellCount</param>
		/// <param name="cell">Ссылка на объект в коллекции ячеек</param>
		public void SpriteButtonsSetCell(int index, Cell cell) {
			// index must lie within the button array.
			_spriteButtons[index].SetCell(cell);
		}
		/// <summary>
		/// Очистить кнопки после размера текущей доски
		/// </summary>
		/// <param name="cellCount">Размер текущей доски</param>
		public void SpriteButtonsTruncate(int cellCount) {
			// Unlinks buttons from cellCount up. A cellCount at or above the button count does
			// nothing.
			int allButtons = _spriteButtons.Length;
			for (int item = cellCount; item < allButtons; item++)
				_spriteButtons[item].SetCell(null);
		}
		#endregion
	}
}
