/*
 * Holds a test photo with its thumbnail and a view state that raises PropertyChanged. It also
 * exposes the paths of its latest and previous processing results, which a history store keeps.
 * SetProcessedFile records each new result, either pushing it or replacing the current one
 * depending on PushAllowed. The store is disposed together with the image.
 */
using PhotoTestTool2.Core;
using PhotoTestTool2.Processing.Xml;
using SixLabors.ImageSharp;
using System;
using System.ComponentModel;

namespace PhotoTestTool2
{
	public partial class TestImageInfo : ImageWithThumbnail, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// The aliases share the four base values, so Valid equals Ok; changing ViewState from
		/// Valid to CorrectContentIgnored is no change and raises no event.
		/// </summary>
		public enum State
		{
			None,
			Ok,
			Error,
			Progress,

			// The test photo views' and the main window's names
			Idle = None,
			Untested = None,
			NotProcessed = None,
			Processing = Progress,
			ProcessingError = Error,
			IncorrectsContentIgnored = Error,
			Valid = Ok,
			CorrectContentIgnored = Ok,
		}

		State ux;

		public State ViewState
		{
			get => ux;
			set
			{
				if (ux != value)
				{
					ux = value;
					OnPropertyChanged("ViewState");
				}
			}
		}

		/// <summary>
		/// Флаг, необходимости сохранения предыдущего результата при последующей обработке этого изображения.
		/// </summary>
		public bool PushAllowed { get; set; }

		public string ProcessedImagePath => resultsStorage.CurrentResult?.Path;

		public bool ProcessedImageIsVideo => resultsStorage.CurrentResult?.IsVideo ?? false;

		public bool ProcessedImagePathSet => !string.IsNullOrEmpty(ProcessedImagePath);

		public string PreviousProcessedImagePath => resultsStorage.PreviousResult?.Path;

		public bool PreviousProcessedImageIsVideo => resultsStorage.PreviousResult?.IsVideo ?? false;

		public bool PreviousProcessedImagePathSet => !string.IsNullOrEmpty(PreviousProcessedImagePath);

		private bool disposed;

		public TestImageInfo(string path) : this(path, new Size(128, 128)) { }

		readonly ProcessingResultsHistoryStore resultsStorage = new ProcessingResultsHistoryStore();

		public TestImageInfo(string path, Size thumbnailSize) : base(path, thumbnailSize)
		{
			ViewState = State.None;
		}

		public void SetProcessedFile(string path, ResultFormat resultFormat)
		{
			// A push happens once: after one result is pushed the flag clears, so later results
			// overwrite the current item until PushAllowed is set again.
			if (PushAllowed)
			{
				resultsStorage.Push(path, resultFormat.IsVideo());
				PushAllowed = false;
			}
			else
			{
				resultsStorage.CurrentResult = new ProcessingResultsHistoryStore.HistoryItem(path, resultFormat.IsVideo());
			}
		}

		public void ResetProcessedResults()
		{
			resultsStorage.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			// After the first call, further calls do nothing.
			if (disposed)
				return;

			if (disposing)
			{
				resultsStorage?.Dispose();
			}

			base.Dispose(disposing);

			disposed = true;
		}
	}
}
