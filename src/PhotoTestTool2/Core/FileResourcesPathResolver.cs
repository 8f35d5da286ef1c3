/*
 * Keeps a single process-wide resolver for resource file paths and forwards both Resolve overloads
 * to it; the resolver must be assigned at startup, before any call, or the calls throw
 * ArgumentNullException.
 */
using System;
using SystemDialogs;

namespace PhotoTestTool2.Core;

public static class FileResourcesPathResolver
{
	private static IFileResourcesPathResolver? acs;

	public static IFileResourcesPathResolver? Resolver
	{
		get => acs;
		set
		{
			ArgumentNullException.ThrowIfNull(value);
			// Set-once: a second assignment throws, even when it passes the same instance again.
			if (acs is not null)
			{
				throw new InvalidOperationException("CheckedResolver is not null. You should not rewrite existing value.");
			}

			acs = value;
		}
	}

	private static IFileResourcesPathResolver CheckedResolver
		=> Resolver ?? throw new ArgumentNullException(nameof(Resolver), "FileResourcesPathResolver.Resolver is null. Initialize it on program startup.");

	public static string Resolve(string relativePath)
	{
		return CheckedResolver.Resolve(relativePath);
	}

	public static string Resolve(params string[] pathComponents)
	{
		return CheckedResolver.Resolve(pathComponents);
	}
}
