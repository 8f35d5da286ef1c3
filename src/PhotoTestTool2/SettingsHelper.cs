/*
 * Moves settings between the stored application settings and an ISettingsUI form. InitUI copies
 * stored values into the form, and the two click handlers change only the form's favorites path.
 * OkHandler validates the form and writes everything back and saves only if every check passes.
 * The worker count is stored as 0 for automatic and as a positive number for a manual limit.
 * Messages and folder selection go through the injected interaction provider.
 */
using IOLib;
using PhotoTestTool2.Core;
using PhotoTestTool2.Properties;
using SystemDialogs;
using System;

namespace PhotoTestTool2
{
	public class SettingsHelper
	{
		readonly IUserInteractionProvider userInteractionProvider;
		readonly ISettingsUI ui;

		public SettingsHelper(IUserInteractionProvider userInteractionProvider, ISettingsUI ui)
		{
			this.userInteractionProvider = userInteractionProvider ?? throw new ArgumentNullException(nameof(userInteractionProvider));
			this.ui = ui ?? throw new ArgumentNullException(nameof(ui));
		}

		public void InitUI()
		{
			var s = Settings.Default;

			ui.ZoomOptimizationEnabled = s.ZoomOptimizationEnabled;
			ui.FixZoomMode = s.FixZoomModeEnabled;
			ui.JsxHostProgressIndicator = s.JsxHostProgressIndicator;

			// A stored worker count of zero or less means no manual limit; the form then shows the
			// processor count, at least 1, as the suggested value.
			var workersCount = s.MaxParallelWorkers;
			if (workersCount > 0)
			{
				ui.ManualWorkersLimit = true;
				ui.MaxWorkers = workersCount;
			}
			else
			{
				ui.ManualWorkersLimit = false;
				ui.MaxWorkers = Math.Max(1, Environment.ProcessorCount);
			}

			ui.ProcessingTimeoutMs = s.RPProcessingTimeout;
			ui.TemplateUploadTimeoutMs = s.RPTemplateUploadTimeout;
			ui.TestPhotoUploadTimeoutMs = s.RPTestPhotoUploadTimeout;
			ui.ShowGreetingsForm = !s.DoNotShowGreetingsForm;
			ui.DoNotShowDetectionEditorWarning = s.DoNotShowDetectionEditorWarning;
			// The test-host switch is read from SessionSettings, not from Settings.Default like
			// the rest.
			ui.UseTestProcessingHost = SessionSettings.Default.UseTestProcessingHost;
			ui.TestProcessingHost = s.TestProcessingHost;
			ui.FavoritesPath = s.FavoritesPhotosPath;
			ui.UseLocalProcessingByDefault = s.UseLocalProcessingByDefault;

			// The form is still filled when the stored favorites path cannot be loaded; the user
			// only gets an information message.
			if (!TestTool.CanLoadPhotos(s.FavoritesPhotosPath))
			{
				userInteractionProvider.Show(
					string.Format(StringResources.MainFormMBFavoritePathSameTestPathFmt1, s.FavoritesPhotosPath),
					StringResources.MBTitleInformation,
					UserResponseOption.OK,
					MessageType.INFORMATION,
					MessageDefaultButton.FIRST,
					null
				);
			}
		}

		bool IsProcessingHostValid(string processingHost)
		{
			Uri uri;
			return Uri.TryCreate(processingHost, UriKind.Absolute, out uri) && uri.PathAndQuery == "/";
		}

		public void FavoritesBrowseClick()
		{
			string[] path = userInteractionProvider.SelectFolder(
				new SelectFolderOptions(null, null, null, true, false)
				{
					Description = StringResources.SetFavoritesDir,
					Title = StringResources.SelectDir
				}
			);
			// On null the form keeps its current path; otherwise only the first returned folder is
			// used.
			if (path is null)
				return;

			ui.FavoritesPath = path[0];
		}

		public void FavoritesResetClick()
		{
			ui.FavoritesPath = null;
		}

		/// <summary>
		/// Every return of false, whether from a failed check or a No answer, happens before the
		/// first settings write, so a rejected form leaves settings untouched. Returns true after
		/// saving.
		/// </summary>
		public bool OkHandler()
		{
			var s = Settings.Default;
			string testProcessingHost = ui.TestProcessingHost;

			if (s.TestProcessingHost != testProcessingHost && !IsProcessingHostValid(testProcessingHost))
			{
				// Если пользователем был установлен новый неверный адрес, то показываем сообщение об ошибке. В противном случае (хостом и раньше был неверный адрес) его ставить "как есть"
				userInteractionProvider.Show(
					StringResources.SettingsFormInvalidProcessingHost,
					StringResources.MBTitleError,
					UserResponseOption.OK,
					MessageType.ERROR,
					MessageDefaultButton.FIRST,
					null
				);
				return false;
			}

			// Reachability is checked only when the test host is switched on. An unreachable host
			// is still accepted if the user answers Yes, and the second button is the default.
			if (ui.UseTestProcessingHost
				&& !Validator3000DeluxeEdition.ValidateTestServerAvailability(testProcessingHost))
			{
				string warningMessage =
					// новый сервер
					string.Format(StringResources.TestServerUnavailableErrorMessageFmt, testProcessingHost);

				warningMessage += StringResources.SettingsFormUnavailableTestServerContinueuQuestion;

				if (userInteractionProvider.Show(
						warningMessage,
						StringResources.MBTitleError,
						UserResponseOption.YES_NO,
						MessageType.INFORMATION,
						MessageDefaultButton.SECOND,
						null
					) == UserResponse.NO)
					//продолжать работу не будем, возможно вписали неверный адрес по ошибке
					return false;
			}

			string favoritesPath = ui.FavoritesPath;

			// The favorites checks and the restart notice run only when the path really changed,
			// as judged by FilePathUtils.ComparePaths rather than by string equality.
			if (!FilePathUtils.ComparePaths(s.FavoritesPhotosPath, favoritesPath))
			{
				if (!TestTool.CanLoadPhotos(favoritesPath))
				{
					userInteractionProvider.Show(
						string.Format(StringResources.MainFormMBFavoritePathSameTestPathFmt1, favoritesPath),
						StringResources.MBTitleInformation,
						UserResponseOption.OK,
						MessageType.INFORMATION,
						MessageDefaultButton.FIRST,
						null
					);
					return false;
				}

				userInteractionProvider.Show(
					StringResources.MainFormMenuChangeNeedRestartText,
					StringResources.MBTitleInformation,
					UserResponseOption.OK,
					MessageType.INFORMATION,
					MessageDefaultButton.FIRST,
					null
				);

				s.FavoritesPhotosPath = favoritesPath;
			}

			if (s.TestProcessingHost != testProcessingHost)
			{
				s.TestProcessingHost = testProcessingHost;
			}

			if (SessionSettings.Default.UseTestProcessingHost != ui.UseTestProcessingHost)
			{
				SessionSettings.Default.UseTestProcessingHost = ui.UseTestProcessingHost;
			}

			s.ZoomOptimizationEnabled = ui.ZoomOptimizationEnabled;
			s.FixZoomModeEnabled = ui.FixZoomMode;
			s.JsxHostProgressIndicator = ui.JsxHostProgressIndicator;
			// When the manual limit is off, 0 is stored, and InitUI reads that back as automatic.
			s.MaxParallelWorkers = ui.ManualWorkersLimit ? ui.MaxWorkers : 0;
			s.RPProcessingTimeout = ui.ProcessingTimeoutMs;
			s.RPTemplateUploadTimeout = ui.TemplateUploadTimeoutMs;
			s.RPTestPhotoUploadTimeout = ui.TestPhotoUploadTimeoutMs;
			// The form holds the positive flag and the settings hold the inverted one, so both
			// directions negate.
			s.DoNotShowGreetingsForm = !ui.ShowGreetingsForm;
			s.DoNotShowDetectionEditorWarning = ui.DoNotShowDetectionEditorWarning;
			s.UseLocalProcessingByDefault = ui.UseLocalProcessingByDefault;
			s.Save();

			return true;
		}

		public interface ISettingsUI
		{
			bool ShowGreetingsForm { get; set; }
			bool DoNotShowDetectionEditorWarning { get; set; }
			bool ZoomOptimizationEnabled { get; set; }
			bool FixZoomMode { get; set; }
			bool JsxHostProgressIndicator { get; set; }
			string FavoritesPath { get; set; }
			bool ManualWorkersLimit { get; set; }
			int MaxWorkers { get; set; }
			int TemplateUploadTimeoutMs { get; set; }
			int TestPhotoUploadTimeoutMs { get; set; }
			int ProcessingTimeoutMs { get; set; }
			// Используем тестовый сервер.
			bool UseTestProcessingHost { get; set; }
			string TestProcessingHost { get; set; }
			bool UseLocalProcessingByDefault { get; set; }
		}
	}
}
