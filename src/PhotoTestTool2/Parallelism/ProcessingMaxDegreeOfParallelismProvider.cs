/*
 * Supplies the worker limit for processing. The default constructor computes it from settings and
 * subscribes to settings changes, so editing MaxParallelWorkers recomputes it. Setting
 * UseLocalProcessing also recomputes it, and Dispose removes the subscription. The int constructor
 * fixes the limit and never subscribes.
 */
using System;
using System.ComponentModel;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Parallelism {
	public class ProcessingMaxDegreeOfParallelismProvider : IDisposable {
		/// <summary>
		/// Applied only to the processor-count fallback when processing is not local.
		/// </summary>
		private const int RemoteMaxDegreeOfParallelism = 6;

		private int maxDegreeOfParallelism;
		private readonly bool fixedDop;

		public bool UseLocalProcessing {
			get => useLocalProcessing;
			set
			{
				useLocalProcessing = value;
				UpdateMaxDegreeOfParallelism();
			}
		}
		public int GetMaxDegreeOfParallelism() { return maxDegreeOfParallelism; }

		public ProcessingMaxDegreeOfParallelismProvider() {
			Settings.Default.PropertyChanged += Settings_PropertyChanged;
			// Runs before any UseLocalProcessing assignment, so the first value uses its default
			// of true.
			maxDegreeOfParallelism = GetMaxParallelWorkers();
		}

		/// <summary>
		/// Creates DOP provider with degree fixed to specified paramater. Performance settings's DOP is ignored.
		/// </summary>
		public ProcessingMaxDegreeOfParallelismProvider(int maxDegreeOfParallelism) {
			this.maxDegreeOfParallelism = maxDegreeOfParallelism;
			this.fixedDop = true;
		}

		private int GetMaxParallelWorkers() {
			var processorCountUsed = false;
			var maxParallelWorkers = Settings.Default.MaxParallelWorkers;
			// A setting below 1 falls back to the processor count, while a setting of 1 or more is
			// used as is. Example: 16 cores, remote, setting 0 gives 6, but setting 10 gives 10.
			if (maxParallelWorkers < 1) {
				maxParallelWorkers = Math.Max(1, Environment.ProcessorCount);
				processorCountUsed = true;
			}
			if (!UseLocalProcessing && processorCountUsed) {
				maxParallelWorkers = Math.Min(maxParallelWorkers, RemoteMaxDegreeOfParallelism);
			}
			return maxParallelWorkers;
		}

		private void UpdateMaxDegreeOfParallelism() {
			// A fixed limit ignores both settings changes and UseLocalProcessing.
			if (fixedDop) {
				return;
			}
            maxDegreeOfParallelism = GetMaxParallelWorkers();
        }
		private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == nameof(Settings.Default.MaxParallelWorkers)) {
				UpdateMaxDegreeOfParallelism();
			}
		}

		private bool useLocalProcessing = true;

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				Settings.Default.PropertyChanged -= Settings_PropertyChanged;
			}
		}
	}
}
