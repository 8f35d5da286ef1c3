using IOLib;
using PhotoTestTool2.Properties;
using System;
using System.Configuration;
using System.IO;

namespace PhotoTestTool2
{
	/// <summary>
	/// Класс, содержащий методы для обработки ситуаций, возникающих при запуске приложения.
	/// </summary>
	public static class Startup
	{
		/// <summary>
		/// Если <see cref="Settings.Default"/>.<see cref="Settings.NeedSettingsMigration"/> равно <c>true</c>, переносит пользовательские настройки из предыдущей версии и сбрасывает этот флаг.
		/// </summary>
		/// <returns><c>true</c>, если миграция настроек была выполнена. В остальных случаях возвращает <c>false</c>.</returns>
		public static bool UpgradeSettings()
		{
			// A broken user settings file makes reading throw ConfigurationErrorsException. The
			// migration is then skipped and false is returned.
			try
			{
				if (Settings.Default.NeedSettingsMigration)
				{
					Settings.Default.Upgrade();

					Settings.Default.NeedSettingsMigration = false;
					return true;
				}
			}
			catch (ConfigurationErrorsException)
			{ //Если произошла ошибка десериализации настроек, значит файл с пользовательскими настройками сломан (или его формат изменился)
			}

			return false;
		}

		/// <summary>
		/// Проверяет, что пользовательские настройки приложения читаются без ошибок.
		/// </summary>
		/// <returns><c>true</c>, если файл конфигурации оказался повреждён и был удалён. В противном случае возвращает <c>false</c>.</returns>
		/// <remarks>
		/// <para>Если необходимо восстановление прежней работоспособности приложения, следует выполнить его перезагрузку.</para>
		/// </remarks>
		public static bool CheckSettings()
		{
			bool needRestartForRepeatSettingsValidation = false;
			try
			{
				// The opened configuration is discarded. The call only serves to make an
				// unreadable user settings file throw.
				ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
			}
			catch (ConfigurationErrorsException exc)
			{
				// The failing file's name may sit on the exception or on its inner one. If neither
				// has it, nothing is deleted and false is returned.
				string filename = String.Empty;
				if (!string.IsNullOrEmpty(exc.Filename))
				{
					filename = exc.Filename;
				}
				else if (exc.InnerException is ConfigurationErrorsException innerException && !string.IsNullOrEmpty(innerException.Filename))
				{
					filename = innerException.Filename;
				}
				if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
				{
					FileInfo file = new FileInfo(filename);
					FileSystemWatcher watcher = new FileSystemWatcher(file.Directory.FullName, file.Name);
					FilesystemUtils.DeleteFile(file);
					// True once the delete was issued, even if the file is still there after the
					// wait.
					needRestartForRepeatSettingsValidation = true;

					if (File.Exists(file.FullName))
					{
						watcher.WaitForChanged(WatcherChangeTypes.Deleted, 5000); // ждём удаления, но не дольше 5 секунд
					}
				}
			}
			return needRestartForRepeatSettingsValidation;
		}
	}
}
