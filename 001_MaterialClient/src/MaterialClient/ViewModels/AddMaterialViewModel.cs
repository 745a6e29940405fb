/*
 * Backs a three-step wizard for uploading one material to a service. Step 1 picks a category,
 * collects dropped material files and dialog-chosen cover images, and lets the user reorder covers
 * or pick the shown one. Step 2 gathers descriptive, render, price and licence fields into bound
 * properties. Step 3 turns all of them into one MaterialDetail package and sends it through
 * MaterialIO in two calls. Each Next method sets a step flag from its Check method, and the
 * per-user cache folder is deleted on Close and on some Back paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using MaterialClient.Common;
using MaterialClient.Common.Providers.Service;
using MaterialClient.IO;
using MaterialClient.Models;
using MaterialClient.Views;
using Microsoft.Win32;
using BrineNix.Material.Control;
using System.IO;
using System.Threading;
using MessageBox = System.Windows.MessageBox;
using BrineNix.Material.Tools;
using BrineNix.Material.VisualUtils;
using PromptBox = BrineNix.Material.Control.BrineNixMessageBox;

namespace MaterialClient.ViewModels
{
	/// <summary>
	/// Links this view model to the three step views, each under its own name.
	/// </summary>
	[ViewForAttribute(typeof(UploadStep1View), "Step1View"),
	ViewForAttribute(typeof(UploadStep2View), "Step2View"),
	ViewForAttribute(typeof(UploadStep3View), "Step3View")]
	public class AddMaterialViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Pack URI of an image in this assembly's resources; CoverFile starts with it until a
		/// cover is clicked.
		/// </summary>
		public const string DefaultCover = "pack://application:,,,/MaterialClient;component/Resources/Image/loading.png";

		/// <summary>
		/// The editable "custom" entry of TagList; AddTag always inserts before it, so it stays
		/// last.
		/// </summary>
		public SelectClassViewModel DefinedTag = new SelectClassViewModel { Name = "自定义", IsSelected = false, Tag = "User", IsEdit = true };
		/// <summary>
		/// Same as DefinedTag but for StyleList, and it also sets IsEditCanSelect, which DefinedTag
		/// does not.
		/// </summary>
		public SelectClassViewModel DefinedStyle = new SelectClassViewModel { Name = "自定义", IsSelected = false, Tag = "User", IsEdit = true, IsEditCanSelect = true };

		private Visibility _modelVisibility = Visibility.Collapsed;

		public Visibility ModelVisibility
		{
			get { return _modelVisibility; }
			set
			{
				_modelVisibility = value;
				NotifyOfPropertyChange(() => ModelVisibility);
			}
		}

		/// <summary>
		/// Fills the fixed option lists and loads the stored categories; the custom entries go in
		/// last so added items appear before them.
		/// </summary>
		public AddMaterialViewModel()
		{
			MainColorList.Add(new SelectClassViewModel { Name = "红", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "橙", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "黄", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "绿", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "蓝", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "紫", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "粉", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "白", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "黑", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "灰", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "颜色11", IsSelected = false });
			MainColorList.Add(new SelectClassViewModel { Name = "颜色12", IsSelected = false });

			// TagList starts with only the custom entry; real tags arrive through AddTag.
			TagList.Add(DefinedTag);

			StyleList.Add(new SelectClassViewModel { Name = "简约风格", IsSelected = false, Tag = string.Empty, IsEdit = false });
			StyleList.Add(new SelectClassViewModel { Name = "古风风格", IsSelected = false, Tag = string.Empty, IsEdit = false });
			StyleList.Add(new SelectClassViewModel { Name = "欧式风格", IsSelected = false, Tag = string.Empty, IsEdit = false });
			StyleList.Add(DefinedStyle);

			// The stored categories: the roots are the main ones, the others their small ones.
			foreach (MaterialCategory category in SychronizationData.Search_Service_Category())
			{
				(category.ParentId == Guid.Empty ? MaterialCategorys : MaterialSmallCategorys).Add(MaterialCategoryViewModel.FromModel(category, null));
			}
		} 

		#region Property
		/// <summary>
		/// Static, so every instance shares the same two render-type labels.
		/// </summary>
		public static List<string> RenderTypeList
		{
			get { return _renderTypeList; }
		}

		private Int32? _renderType;

		/// <summary>
		/// A value of 0 shows the render-style controls; null or any other value hides them.
		/// NewUploadPackage maps 0 to GIMMode 2 and everything else, null included, to 3.
		/// </summary>
		public Int32? RenderType
		{
			get { return _renderType; }
			set
			{
				_renderType = value;

				if (_renderType == 0)
				{
					RenderSytleVisbility = Visibility.Visible;
				}
				else
				{
					RenderSytleVisbility = Visibility.Collapsed;
				}

				NotifyOfPropertyChange(() => RenderType);
			}
		}


		/// <summary>
		/// Each entry pairs a label with a number; the chosen entry's Num becomes
		/// RenderDistribution, or 0 when none is chosen.
		/// </summary>
		public static List<RenderNum> RenderNumList
		{
			get { return _renderNumList; }
		}

		private RenderNum _renderNum;
		public RenderNum RenderNum
		{
			get { return _renderNum; }
			set
			{
				_renderNum = value;
				NotifyOfPropertyChange(() => RenderNum);
			}
		}

		private Visibility _renderSytleVisbility;
		public Visibility RenderSytleVisbility
		{
			get { return _renderSytleVisbility; }
			set
			{
				_renderSytleVisbility = value;
				NotifyOfPropertyChange(() => RenderSytleVisbility);
			}
		}


		/// <summary>
		/// Shared static list; its paths are built once, when the class is first used.
		/// </summary>
		public static List<Env> EnvList
		{
			get { return _envList; }
		}

		private Env _selectedEnv;
		public Env SelectedEnv
		{
			get { return _selectedEnv; }
			set
			{
				_selectedEnv = value;
				NotifyOfPropertyChange(() => SelectedEnv);
			}
		}


		/// <summary>
		/// Returns the shared public static list itself, so changes to periodList show up here too.
		/// </summary>
		public List<string> PeriodList
		{
			get { return periodList; }
		}

		public List<string> CopyrightTypeList
		{
			get { return _copyrightTypeList; }
		}
		



		private ObservableCollection<SelectClassViewModel> _mainColorList = new ObservableCollection<SelectClassViewModel>();
		public ObservableCollection<SelectClassViewModel> MainColorList
		{
			get { return _mainColorList; }
			set
			{
				_mainColorList = value;
				NotifyOfPropertyChange(() => MainColorList);
			}
		}

		private ObservableCollection<SelectClassViewModel> _tagList = new ObservableCollection<SelectClassViewModel>();

		public ObservableCollection<SelectClassViewModel> TagList
		{
			get { return _tagList; }
			set
			{
				_tagList = value;
				NotifyOfPropertyChange(() => TagList);
			}
		}

		private ObservableCollection<SelectClassViewModel> _styleList = new ObservableCollection<SelectClassViewModel>();
		public ObservableCollection<SelectClassViewModel> StyleList
		{
			get { return _styleList; }
			set
			{
				_styleList = value;
				NotifyOfPropertyChange(() => StyleList);
			}
		}

		private string _resultText;
		public string ResultText
		{
			get { return _resultText; }
			set
			{
				_resultText = value;
				NotifyOfPropertyChange(() => ResultText);
			}
		}

		private string _currentStepText;
		public string CurrentStepText
		{
			get { return _currentStepText; }
			set
			{
				_currentStepText = value;
				NotifyOfPropertyChange(() => CurrentStepText);
			}
		}

		private float _decodeProgress;
		public float DecodeProgress
		{
			get { return _decodeProgress; }
			set
			{
				_decodeProgress = value;
				NotifyOfPropertyChange(() => DecodeProgress);
			}
		}

		private bool _isStep2Active;
		public bool IsStep2Active
		{
			get { return _isStep2Active; }
			set
			{
				_isStep2Active = value;
				NotifyOfPropertyChange(() => IsStep2Active);
			}
		}

		private bool _isStep3Active;
		public bool IsStep3Active
		{
			get { return _isStep3Active; }
			set
			{
				_isStep3Active = value;
				NotifyOfPropertyChange(() => IsStep3Active);
			}
		}

		private Visibility _isDecodeVisbility = Visibility.Collapsed;
		public Visibility IsDecodeVisbility
		{
			get { return _isDecodeVisbility; }
			set
			{
				_isDecodeVisbility = value;
				NotifyOfPropertyChange(() => IsDecodeVisbility);
			}
		}

		private Visibility _isDecodeDataVisbility = Visibility.Collapsed;
		public Visibility IsDecodeDataVisbility
		{
			get { return _isDecodeDataVisbility; }
			set
			{
				_isDecodeDataVisbility = value;
				NotifyOfPropertyChange(() => IsDecodeDataVisbility);
			}
		}


		private bool _allDrop = false;
		public bool AllDrop
		{
			get { return _allDrop; }
			set { _allDrop = value; NotifyOfPropertyChange(() => AllDrop); }
		}

		private string _coverFile = DefaultCover;
		public string CoverFile
		{
			get { return _coverFile; }
			set { _coverFile = value; NotifyOfPropertyChange(() => CoverFile); }
		}

		private bool _showMoreCover;
		public bool ShowMoreCover
		{
			get { return _showMoreCover; }
			set { _showMoreCover = value; NotifyOfPropertyChange(() => ShowMoreCover); }
		}

		/// <summary>
		/// A new Guid is created for each instance.
		/// </summary>
		private readonly Guid _materialCategoryId = Guid.NewGuid();

		/// <summary>
		/// Recomputed on each read and re-announced by the SelectedCategory setter. It is visible
		/// only when the selected category's id equals the configured render category id.
		/// Guid.Parse throws if that setting isn't a valid Guid, but only once a category is
		/// selected.
		/// </summary>
		public Visibility IsRenderSettingVisbility
		{
			get
			{
				if (SelectedCategory == null)
				{
					return Visibility.Collapsed;
				}
				if (SelectedCategory.CategoryId == Guid.Parse(SystemConfig.RenderCategoryId))
				{
					return Visibility.Visible;
				}
			
					return Visibility.Collapsed;
				
			}
		}

		private string _width;
		public string Width
		{
			get { return _width; }
			set
			{
				_width = value;
				NotifyOfPropertyChange(() => Width);
			}
		}

		private string _length;
		public string Length
		{
			get { return _length; }
			set
			{
				_length = value;
				NotifyOfPropertyChange(() => Length);
			}
		}

		private string _height;
		public string Height
		{
			get { return _height; }
			set
			{
				_height = value;
				NotifyOfPropertyChange(() => Height);
			}
		}

		private string _software;
		public string Software
		{
			get { return _software; }
			set
			{
				_software = value;
				NotifyOfPropertyChange(() => Software);
			}
		}

		private string _softwareVersion;
		public string SoftwareVersion
		{
			get { return _softwareVersion; }
			set
			{
				_softwareVersion = value;
				NotifyOfPropertyChange(() => SoftwareVersion);
			}
		}

		private int _vertices;
		public int Vertices
		{
			get { return _vertices; }
			set
			{
				_vertices = value;
				NotifyOfPropertyChange(() => Vertices);
			}
		}

		private int _faces;
		public int Faces
		{
			get { return _faces; }
			set
			{
				_faces = value;
				NotifyOfPropertyChange(() => Faces);
			}
		}

		private string _render;
		public string Render
		{
			get { return _render; }
			set
			{
				_render = value;
				NotifyOfPropertyChange(() => Render);
			}
		}

		private string _renderVersion;
		public string RenderVersion
		{
			get { return _renderVersion; }
			set
			{
				_renderVersion = value;
				NotifyOfPropertyChange(() => RenderVersion);
			}
		}

		private string _format;
		public string Format
		{
			get { return _format; }
			set
			{
				_format = value;
				NotifyOfPropertyChange(() => Format);
			}
		}

		private float _gamma;
		public float Gamma
		{
			get { return _gamma; }
			set
			{
				_gamma = value;
				NotifyOfPropertyChange(() => Gamma);
			}
		}

		private bool _maps;
		public bool Maps
		{
			get { return _maps; }
			set
			{
				_maps = value;
				NotifyOfPropertyChange(() => Maps);
			}
		}

		private bool _lights;
		public bool Lights
		{
			get { return _lights; }
			set
			{
				_lights = value;
				NotifyOfPropertyChange(() => Lights);
			}
		}

		private bool _cameras;
		public bool Cameras
		{
			get { return _cameras; }
			set
			{
				_cameras = value;
				NotifyOfPropertyChange(() => Cameras);
			}
		}

		private bool _animation;
		public bool Animation
		{
			get { return _animation; }
			set
			{
				_animation = value;
				NotifyOfPropertyChange(() => Animation);
			}
		}

		private bool _bone;
		public bool Bone
		{
			get { return _bone; }
			set
			{
				_bone = value;
				NotifyOfPropertyChange(() => Bone);
			}
		}

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				NotifyOfPropertyChange(() => Name);
			}
		}

		private bool _needWaterMark;
		public bool IsNeedWaterMark
		{
			get { return _needWaterMark; }
			set
			{
				_needWaterMark = value;
				NotifyOfPropertyChange(() => IsNeedWaterMark);
			}
		}

		private string _style;
		public string Style
		{
			get { return _style; }
			set
			{
				_style = value;
				NotifyOfPropertyChange(() => Style);
			}
		}

		private Int32 _price;
		public Int32 Price
		{
			get { return _price; }
			set
			{
				_price = value;
				NotifyOfPropertyChange(() => Price);
			}
		}

		private Int32? _period;
		public Int32? Period
		{
			get { return _period; }
			set
			{
				_period = value;
				NotifyOfPropertyChange(() => Period);
			}
		}

		private Int32? _copyrightType;
		/// <summary>
		/// Types 0 and 1 fill Authorship with the current user's name; any other value, null
		/// included, clears it. Check2Step then rejects an empty Authorship, so other types need
		/// one typed in.
		/// </summary>
		public Int32? CopyrightType
		{
			get { return _copyrightType; }
			set
			{
				_copyrightType = value;
				if (_copyrightType == 0 || _copyrightType == 1)
				{
					Authorship = AppSession.GetCurrentUser().Name;
				}
				else
				{
					Authorship = string.Empty;
				}
				NotifyOfPropertyChange(() => CopyrightType);
			}
		}

		private string _authorship;
		public string Authorship
		{
			get { return _authorship; }
			set
			{
				_authorship = value;
				NotifyOfPropertyChange(() => Authorship);
			}
		}

		private string _remark;
		public string Remark
		{
			get { return _remark; }
			set
			{
				_remark = value;
				NotifyOfPropertyChange(() => Remark);
			}
		}

		private ObservableCollection<MaterialCategoryViewModel> _materialCategorys = new ObservableCollection<MaterialCategoryViewModel>();
		public ObservableCollection<MaterialCategoryViewModel> MaterialCategorys
		{
			get { return _materialCategorys; }
			set
			{
				_materialCategorys = value;
				NotifyOfPropertyChange(() => MaterialCategorys);
			}
		}

		private MaterialCategoryViewModel _selectedCategory;
		/// <summary>
		/// Also announces IsRenderSettingVisbility, because that getter depends on this value.
		/// </summary>
		public MaterialCategoryViewModel SelectedCategory
		{
			get { return _selectedCategory; }
			set
			{
				_selectedCategory = value;
				NotifyOfPropertyChange(() => SelectedCategory);
				NotifyOfPropertyChange(() => IsRenderSettingVisbility);
			}
		}

		private ObservableCollection<MaterialCategoryViewModel> _materialSmallCategorys = new ObservableCollection<MaterialCategoryViewModel>();
		public ObservableCollection<MaterialCategoryViewModel> MaterialSmallCategorys
		{
			get { return _materialSmallCategorys; }
			set
			{
				_materialSmallCategorys = value;
				NotifyOfPropertyChange(() => MaterialSmallCategorys);
			}
		}

		private MaterialCategoryViewModel _selectedSmallCategory;
		public MaterialCategoryViewModel SelectedSmallCategory
		{
			get { return _selectedSmallCategory; }
			set
			{
				_selectedSmallCategory = value;
				NotifyOfPropertyChange(() => SelectedSmallCategory);
			}
		}



		private ObservableCollection<MaterialFileUploadRequestViewModel> _materialFileList = new ObservableCollection<MaterialFileUploadRequestViewModel>();
		public ObservableCollection<MaterialFileUploadRequestViewModel> MaterialFileList
		{
			get { return _materialFileList; }
			set
			{
				_materialFileList = value;
				NotifyOfPropertyChange(() => MaterialFileList);
			}
		}

		private ObservableCollection<MaterialFileUploadRequestViewModel> _coverFileList = new ObservableCollection<MaterialFileUploadRequestViewModel>();
		public ObservableCollection<MaterialFileUploadRequestViewModel> CoverFileList
		{
			get { return _coverFileList; }
			set
			{
				_coverFileList = value;
				NotifyOfPropertyChange(() => CoverFileList);
			}
		}
		#endregion

		#region Function
		/// <summary>
		/// The radio's Tag must hold "True" or "False" text for bool.Parse. Only a True radio adds
		/// its content as a tag, and it is then unchecked so it can be clicked again.
		/// </summary>
		public void Tag_Click(object sender)
		{
			var radio = sender as RadioButton;

			if (radio != null && bool.Parse(radio.Tag.ToString()))
			{
				AddTag(radio.Content.ToString());
				radio.IsChecked = false;
			}
		}
		/// <summary>
		/// Keeps the custom entry last. For example, [custom] becomes [x, custom], then [x, y,
		/// custom]. IndexOf finds DefinedTag because the constructor added it.
		/// </summary>
		public void AddTag(string tag)
		{
			var selectClass = new SelectClassViewModel { Name = tag, IsSelected = true, IsEdit = false };
			int index = TagList.IndexOf(DefinedTag);
			TagList.Insert(index, selectClass);
		}

		private static readonly List<string> _renderTypeList
			= new List<string> { "高清静态渲染", "电影级渲染" };

		/// <summary>
		/// Labels and numbers are shown as given; only Num is sent with the package.
		/// </summary>
		private static readonly List<RenderNum> _renderNumList = new List<RenderNum>
				{
					new RenderNum("100 以下", 1),
					new RenderNum("200—400", 2),
					new RenderNum("400—600", 4),
					new RenderNum("600—800", 6),
					new RenderNum("800—1200", 8),
					new RenderNum("1200 以上", 12)
				};

		/// <summary>
		/// Paths come from Environment.CurrentDirectory when the static list is first built, so a
		/// later change of the current directory does not move them.
		/// </summary>
		private static readonly List<Env> _envList = new List<Env>
		{
			new Env
			{
				Name = "Vray Sky",
				Image=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Sky.png"),
				EnvFile=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Sky.file")
			},
			new Env
			{
				Name = "Vray Shot",
				Image=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Shot.png"),
				EnvFile=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Shot.file")
			},
			new Env
			{
				Name = "Mental Ray Shot",
				Image=Path.Combine(Environment.CurrentDirectory,"GIMEnv","MentalRay_Shot.png"),
				EnvFile=Path.Combine(Environment.CurrentDirectory,"GIMEnv","MentalRay_Shot.file")
			},
			new Env
			{
				Name = "Mental Ray Sky",
				Image=Path.Combine(Environment.CurrentDirectory,"GIMEnv","MentalRay_Sky.png"),
				EnvFile=Path.Combine(Environment.CurrentDirectory,"GIMEnv","MentalRay_Sky.file"),
			},
			new Env
			{
				Name = "Vray PowerShot",
				Image=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Powershot.png"),
				EnvFile=Path.Combine(Environment.CurrentDirectory,"GIMEnv","Vray_Powershot.file")
			}
		};

		public static List<string> periodList = new List<string>
		{
			"个人使用",
			"企业商用",
			"教学使用",
			"出版发行"
		};

		private readonly List<string> _copyrightTypeList = new List<string>
		{
			"个人原创",
			"机构授权",
			"翻译/整理"
		};




		/// <summary>
		/// Opens in the Pictures folder and accepts several images at once. Each one is added as an
		/// OriginalCover entry; cancelling the dialog adds nothing.
		/// </summary>
		public void ShowMoreCover_Click(object sender, RoutedEventArgs e)
		{
			FileDialog dlg = new OpenFileDialog
			{
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
				Filter = "封面文件(*.jpg,*.gif,*.png,*.bmp)|*.jpg;*.gif;*.png;*.bmp",
				CheckFileExists = true,
				Multiselect = true,
				FilterIndex = 1
			};

			if (dlg.ShowDialog() == true)
			{
				foreach (var fileName in dlg.FileNames)
				{
					CoverFileList.Add(new MaterialFileUploadRequestViewModel
					{
						FileFullName = fileName,
						FileName = Path.GetFileName(fileName),
						FileExt = Path.GetExtension(fileName),
						FileType = MaterialFileType.OriginalCover,
						ShowFilePath = fileName,
						ShowType = "视图封面"
					});
				}
			}
		}

		public void HideMoreCover_Click()
		{
			ShowMoreCover = false;
		}

		public void CoverButton_Click()
		{
			ShowMoreCover = true;
		}

		/// <summary>
		/// Accepts only file-path drops, and all of them are added. FileType is left at its
		/// default, which Check1Step treats as Main. Dropping the same file twice lists it twice.
		/// </summary>
		public void MaterialDrop(object sender, DragEventArgs e)
		{
			var files = e != null ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;

			if (files != null)
			{
				foreach (var file in files)
				{
					MaterialFileList.Add(new MaterialFileUploadRequestViewModel
					{
						FileFullName = file,
						FileName = Path.GetFileName(file),
						FileExt = Path.GetExtension(file),
						ShowFilePath = file
					});
				}
			}
		}

		/// <summary>
		/// Set while a cover drag is running; _dragRequest holds the cover pressed on until the
		/// button goes up.
		/// </summary>
		private string _dragFileName;
		private MaterialFileUploadRequestViewModel _dragRequest;
		/// <summary>
		/// Only records the pressed cover; Cover_MouseMove starts the drag if the button is still
		/// down.
		/// </summary>
		public void Cover_MouseLeftButtonDown(object sender)
		{
			var image = sender as Image;
			var vm = image != null ? image.DataContext as MaterialFileUploadRequestViewModel : null;

			if (vm != null && vm.ShowFilePath != null)
			{
				_dragRequest = vm;
			}
		}

		/// <summary>
		/// A release without a drag makes that cover the displayed one and closes the cover panel.
		/// It also ends the drag state.
		/// </summary>
		public void Cover_MouseLeftButtonUp(object sender)
		{
			var image = sender as Image;
			var vm = image != null ? image.DataContext as MaterialFileUploadRequestViewModel : null;
			if (vm != null && vm.ShowFilePath != null)
			{
				CoverFile = vm.FileFullName;
				ShowMoreCover = false;
				_dragRequest = null;
			}
		}

		/// <summary>
		/// Drags only when a press was recorded and the left button is still down. DoDragDrop
		/// blocks until the drop ends, so the feedback handler is attached only for that one drag.
		/// </summary>
		public void Cover_MouseMove(object sender, object view, MouseEventArgs e)
		{
			var control = (sender as Image);
			if (control != null && _dragRequest != null)
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					var viewContext = view as ScrollViewer;
					if (viewContext != null)
					{
						_dragFileName = _dragRequest.ShowFilePath;
						var dragData = new DataObject(_dragRequest);

						viewContext.GiveFeedback += viewContext_GiveFeedback;

						DragDrop.DoDragDrop(viewContext, dragData, DragDropEffects.Move);

						viewContext.GiveFeedback -= viewContext_GiveFeedback;
					}
				}
			}
		}

		/// <summary>
		/// Marks feedback handled only while the effect is Move; other effects keep the default
		/// handling.
		/// </summary>
		private void viewContext_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if (e.Effects == DragDropEffects.Move)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shown only after both upload calls in Step3Next succeed.
		/// </summary>
		private static void ShowSaveMessage()
		{
			PromptBox.Show("记录保存成功", string.Empty, PromptBoxButton.OK);
		}

		/// <summary>
		/// Removes by reference, so only the clicked cover leaves the list.
		/// </summary>
		public void DeleteCover_Click(object sender, RoutedEventArgs e)
		{
			var element = sender as FrameworkElement;
			var vm = element != null ? element.DataContext as MaterialFileUploadRequestViewModel : null;
			if (vm != null)
			{
				CoverFileList.Remove(vm);
			}
		}

		#endregion

		#region Methord

		/// <summary>
		/// Sets the cancel flag; the flag is not reset here.
		/// </summary>
		public void CanleDecode_Click()
		{
			_decodeCancel = true;
		}


		/// <summary>
		/// Looks up the picked item's id in both lists. A list without that id gets null as its
		/// selection, so picking a small category clears SelectedCategory and the other way round.
		/// </summary>
		public void CategoryCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = ((ComboBox)sender).SelectedItem;

			if (cb == null)
			{
				return;
			}
			this.SelectedSmallCategory = MaterialSmallCategorys.FirstOrDefault(m => m.CategoryId == ((MaterialCategoryViewModel)cb).CategoryId);
			this.SelectedCategory = MaterialCategorys.FirstOrDefault(m => m.CategoryId == ((MaterialCategoryViewModel)cb).CategoryId);
		}

		/// <summary>
		/// The cache lives under the current directory in a folder named after the user's code. The
		/// callback gets each file that could not be deleted and shows its path in a message box.
		/// </summary>
		public void DeleteCache()
		{
			string cacheDir = Path.Combine(Environment.CurrentDirectory, "Cache", AppSession.GetCurrentUser().UserCode);

			if (Directory.Exists(cacheDir) != false)
			{
				new DirectoryInfo(cacheDir).DeleteDirectory(filePath =>
					MessageBox.Show(
					$"{cacheDir} 删除失败 , {filePath.FullName} 被占用 ")
					);
			}
		}

		/// <summary>
		/// Closing only clears this user's cache.
		/// </summary>
		public void Close()
		{
			DeleteCache();
		}

		#endregion

		#region Step
		/// <summary>
		/// Clears IsButtonSelected on every main category except the selected small category's
		/// parent, and on every small category with another parent. If no small category is
		/// selected, the ?. gives null, every comparison is unequal, and every button is cleared.
		/// </summary>
		private void CategoryChecked()
		{
			foreach (var materialCategory in from materialCategory in MaterialCategorys
											 where materialCategory.CategoryId != this.SelectedSmallCategory?.ParentId
											 select materialCategory)
			{
				materialCategory.IsButtonSelected = false;
			}

			foreach (var materialCategory in from materialCategory in MaterialSmallCategorys
											 where materialCategory.ParentId != this.SelectedSmallCategory?.ParentId
											 select materialCategory)
			{
				materialCategory.IsButtonSelected = false;
			}
		}

		/// <summary>
		/// With files pending, the cache is deleted only when the user answers Cancel; OK leaves it
		/// in place. With no files, the selections are reset and Close deletes the cache.
		/// </summary>
		public void Step1Back()
		{
			IsStep2Active = false;

			if (MaterialFileList.Count != 0)
			{
				if (PromptBox.Show(
					"是否需要继续操作？",
					"文件未上传提示",
					PromptBoxButton.OKCancel) == PromptBoxResult.Cancel)
				{
					DeleteCache();
				}
			}
			else
			{
				CategoryChecked();
				Close();
			}

		}

		public void Step2Back()
		{
			IsStep2Active = false;
		}

		public void Step3Back()
		{
			IsStep3Active = false;
		}

		/// <summary>
		/// Assigns the check result, so a failed check also leaves step 2 inactive.
		/// </summary>
		public void Step1Next()
		{
			IsStep2Active = Check1Step();
		}

		/// <summary>
		/// Same pattern: a failed Check2Step sets IsStep3Active to false.
		/// </summary>
		public void Step2Next()
		{
			IsStep3Active = Check2Step();
		}

		/// <summary>
		/// 上传：素材包交给服务端，成功后报告其文件上传完成
		/// </summary>
		public void Step3Next()
		{
			// Check3Step returns true in every case, so only the two service calls decide the
			// outcome.
			if (Check3Step())
			{
				MaterialDetail pack = NewUploadPackage();
				// The && stops early, so UploadMaterialSuccess runs only if UploadMaterial
				// succeeded. It receives the ids of all package files, materials first, then
				// covers.
				if (MaterialIO.UploadMaterial(pack).IsSuccess()
					&& MaterialIO.UploadMaterialSuccess(pack.MaterialId, pack.Files.Select(file => file.MaterialFileId).ToList()).IsSuccess())
				{
					ShowSaveMessage();
				}
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure with one prompt. The category must be
		/// chosen and its button selected, and at least one material file and one cover must exist.
		/// </summary>
		public bool Check1Step()
		{
			if (SelectedCategory == null || SelectedCategory.IsButtonSelected == false)
			{
				PromptBox.Show("请选择素材三级分类", "提示", PromptBoxButton.OK);
				return false;
			}

			if (MaterialFileList == null || MaterialFileList.Count == 0)
			{
				PromptBox.Show("请选择素材文件", "提示", PromptBoxButton.OK);
				return false;
			}

			if (CoverFileList == null || CoverFileList.Count == 0)
			{
				PromptBox.Show("请选择封面文件", "提示", PromptBoxButton.OK);
				return false;
			}

			// At least one material file must be typed Main, as dropped files are (the default
			// FileType).
			if (MaterialFileList.All(f => f.FileType != MaterialFileType.Main))
			{
				PromptBox.Show("请添加主文件", "提示", PromptBoxButton.OK);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only a Price of -1 is refused; 0 passes. Period must be set here because
		/// NewUploadPackage reads Period.Value, which throws when it is null.
		/// </summary>
		public bool Check2Step()
		{
			if (string.IsNullOrEmpty(Style))
			{
				PromptBox.Show("请选择素材风格", "素材风格为空提示", PromptBoxButton.OK);
				return false;
			}

			if (Price == -1)
			{
				PromptBox.Show("素材交易价格请不要留空（您可以选择免费）", "提示", PromptBoxButton.OK);
				return false;
			}

			if (!Period.HasValue)
			{
				PromptBox.Show("素材授权使用期限请务必设置", "提示", PromptBoxButton.OK);
				return false;
			}

			if (!CopyrightType.HasValue)
			{
				PromptBox.Show("素材授权类型请务必设置", "提示", PromptBoxButton.OK);
				return false;
			}

			if (string.IsNullOrEmpty(Authorship))
			{
				PromptBox.Show("素材授权版权请出入您的个性代码", "提示", PromptBoxButton.OK);
				return false;
			}
			return true;
		}

		public bool Check3Step()
		{
			return true;
		}


		#endregion

		#region Data
		/// <summary>
		/// Keeps only characters whose codes fall between 48 and 57, the ASCII digits '0'–'9'. For
		/// example, "a1b22" gives "122", an empty input gives "", and a null input throws at
		/// input.Length.
		/// </summary>
		public static string GetNum(String input)
		{
			String result = string.Empty;
			for (int i = 0; i < input.Length; i++)
			{
				if ((Int32)input[i] >= 48 &&
					(Int32)input[i] <= 57)
				{
					result += input[i];
				}
			}
			return result;
		}

		private bool _decodeCancel = false;
		private Thread _decodeThread;
		private Process _decodeProcess;

		/// <summary>
		/// Makes both decode panels visible before showing the text.
		/// </summary>
		private void SetDecodeData(string text)
		{
			IsDecodeVisbility = Visibility.Visible;
			IsDecodeDataVisbility = Visibility.Visible;
			ResultText = text;
		}

		/// <summary>
		/// Expects Check1Step and Check2Step to have passed. SelectedCategory and Period are read
		/// without null checks, and Period.Value throws when Period is null.
		/// </summary>
		public MaterialDetail NewUploadPackage()
		{
			var pack = new MaterialDetail();
			pack.FileList = MaterialFileList.Select(file => file.FileFullName).ToList();
			pack.CoverImageList = CoverFileList.Select(file => file.FileFullName).ToList();
			// Material entries come before covers; Step3Next reports the ids in this order.
			pack.Files = MaterialFileList.Concat(CoverFileList).Select(file => file.ToModel()).ToList();
			// A new id on each call, so building the package twice gives two different materials.
			pack.MaterialId = Guid.NewGuid();

			// Authorization is sent only when Authorship differs from the user's own name. For
			// types 0 and 1 the setter filled in that name, so unless it is edited the field is
			// sent empty.
			if (_authorship != AppSession.GetCurrentUser().Name)
			{
				pack.Authorization = Authorship;
			}
			else
			{
				pack.Authorization = string.Empty;
			}

			pack.AutherUserId = AppSession.GetCurrentUser().AutherUserId;
			pack.CategoryId = SelectedCategory.CategoryId;
			pack.Envir = SelectedEnv != null ? SelectedEnv.Name : string.Empty;
			pack.Faces = Faces;
			pack.Format = Format;
			// ToString() uses the current culture, so the decimal separator depends on the
			// machine's settings.
			pack.Gamma = Gamma.ToString();
			pack.GIMMode = RenderType == 0 ? 2 : 3;
			pack.Height = Height;
			pack.Length = Length;
			pack.Lights = Lights ? 1 : 0;
			pack.Maps = Maps ? 1 : 0;
			// Index 0 is the first entry of CoverImageList, so CoverFileList's order, which
			// MoveCover changes, decides which cover this is.
			pack.MainImageIndex = 0;
			pack.WithBoneAnimation = Bone ? 1 : 0;
			pack.WithCamera = Cameras ? 1 : 0;
			// Joins the selected tag names with commas in list order. For example, selected "a"
			// and "b" give "a,b"; no selection gives an empty string.
			pack.Keywords = string.Join(",", TagList.Where(tag => tag.IsSelected).Select(tag => tag.Name));
			pack.Style = Style;
			pack.MaterialMainColor = string.Join(",", MainColorList.Where(color => color.IsSelected).Select(color => color.Name));
			pack.MaterialName = Name;
			pack.Period = Period.Value;
			pack.Price = Price;
			pack.Remark = Remark;
			pack.Render = Render;
			pack.RenderDistribution = RenderNum != null ? RenderNum.Num : 0;
			pack.RenderVersion = RenderVersion;
			pack.SoftwareVersion = SoftwareVersion;
			// SourceFileType, SourceMaterialSource and Status are always sent as 1.
			pack.SourceFileType = 1;
			pack.SourceMaterialSource = 1;
			pack.Status = 1;
			pack.Support = Animation ? 1 : 0;
			// Unit is always the text "0".
			pack.Unit = 0.ToString();
			pack.Vertices = Vertices;
			pack.Width = Width;
			pack.WithWaterMark = IsNeedWaterMark ? 1 : 0;

			return pack;
		}

		#endregion
		/// <summary>
		/// Moves the dragged cover (request) to the slot it was dropped on: with [A,B,C,D], index 2
		/// and request A, this gives [B,C,A,D]. A slot past the end means the last one; a drop of
		/// anything but a cover moves nothing.
		/// </summary>
		public void MoveCover(int index, MaterialFileUploadRequestViewModel request)
		{
			// IndexOf compares by reference, so a dropped object that is not in the list gives -1
			// and nothing moves.
			var from = CoverFileList.IndexOf(request);
			if (from >= 0)
				CoverFileList.Move(from, Math.Min(index, CoverFileList.Count - 1));
		}

		#region ToolsMethod
		/// <summary>
		/// 得到指定文件的完整文件的正确路径
		/// </summary>
		private String MkDirectoryFilePath(string path, string filename)
		{
			//创建目录  
			System.IO.Directory.CreateDirectory(path);

			// Joins with a backslash. For example, ("C:\a", "b.png") gives "C:\a\b.png".
			// CreateDirectory above does nothing if the folder already exists.
			path += @"\" + filename;
			return path;
		}
		#endregion

		private bool _uploadCancel = true;
	}
}
