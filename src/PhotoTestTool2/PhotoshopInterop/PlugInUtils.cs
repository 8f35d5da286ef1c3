/*
 * Sends commands to a Photoshop plug-in through the action manager and turns its replies into
 * descriptors, versions or exceptions. ExecuteSimpleCommand fixes the order of each call: it
 * builds the command, lets the caller add arguments, wraps it under "Usng" as an object of the
 * plug-in class, runs the "Expr" event, unwraps the reply's "Usng" object and throws a
 * PlugInException if that object carries an error code. The version, animation and mask-export
 * methods are built on that path, and the installation check needs the version query to succeed.
 */
using System;
using System.Collections.Generic;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop
{
    public static class PlugInUtils
    {
        public static readonly string PLUGIN_NAME = "Pho.to Template Creator Plug-In";

        public static bool PlugInIsInstalled(Photoshop.Application app)
        {
            // Finding the plug-in name in the system information text is not enough on its own;
            // the version query below must also succeed.
            if (app.SystemInformation.IndexOf(PLUGIN_NAME, StringComparison.Ordinal) > 0)
            {
                // GetVersion throws if the plug-in reports an error code or if either version key
                // is missing or not an integer; any such exception makes this method return false.
                try
                {
                    GetVersion(app);
                    return true;
                }
                catch(Exception)
                {
                    // ignore, version can't be retrieved
                }
            }
            
            return false;
        }
        
        public const string exportPluginClass = "vcmn";
        public const string commandKindKey = "VmCK";
        public const string commandEnumKey = "VmCE";
        public const string getVersionKey = "VmGV";
        public const string getAnimationKey = "VmGA";
        public const string getMaskKey = "VmGM";
        public const string errorCodeKey = "VmEC";
        public const string errorMessageKey = "VmEM";
        
        public const string majorVersionKey = "VMjV";
        public const string minorVersionKey = "VMnV";
        
        /// <summary>
        /// Maps integer codes read under errorCodeKey to messages; CheckError uses a generic
        /// message for codes that are not listed here.
        /// </summary>
        public static IReadOnlyDictionary<int, string> errorCodes = new Dictionary<int, string>
        {
            {233492481, "Unknown error"},
            {233492482, "Can't create file at path"},
            {233492483, "Can't get channel data"},
            {233492484, "Path is missing"},
            {233492485, "Unknown enum value"},
            {233492486, "Unknown enum type"},
            {233492487, "Command is not enum"},
            {233492488, "Command is not found"},
            {233492489, "Can't get animation resource"},
            {233492490, "Animation resources are missing"},
        };

        /// <summary>
        /// The command is one enumerated value under commandKindKey, of enum type commandEnumKey,
        /// whose value is the command's four-character ID, for example getVersionKey.
        /// </summary>
        private static ActionDescriptor CreateSimpleCommand(Application app, string commandKey)
        {
            var action = PS.CreateActionDescriptor();
            action.PutEnumerated(app.CharIDToTypeID(commandKindKey), app.CharIDToTypeID(commandEnumKey), app.CharIDToTypeID(commandKey));
            return action;
        }
        
        /// <summary>
        /// The reply is still wrapped in the same "Usng" envelope and must be passed to
        /// ExtractResultDescriptor before its keys can be read.
        /// </summary>
        private static ActionDescriptor SendCommand(ActionDescriptor commandDescriptor)
        {
            var app = commandDescriptor.Application;
            var action = PS.CreateActionDescriptor();
            var exprKey = app.CharIDToTypeID("Expr");
            var usingKey = app.CharIDToTypeID("Usng");
            var typeKey = app.CharIDToTypeID(exportPluginClass);
            
            action.PutObject(usingKey, typeKey, commandDescriptor);
            return app.ExecuteAction(exprKey, action, PsDialogModes.psDisplayNoDialogs);
        }

        /// <summary>
        /// Checks that the reply's "Usng" entry is an object of the plug-in class, then returns
        /// that inner object, which holds both the results and any error keys.
        /// </summary>
        private static ActionDescriptor ExtractResultDescriptor(ActionDescriptor descriptor)
        {
            var app = descriptor.Application;
            var usingKey = app.CharIDToTypeID("Usng");
            var typeKey = app.CharIDToTypeID(exportPluginClass);
            
            descriptor.CheckObject(usingKey, typeKey);
            return descriptor.GetObjectValue(usingKey);
        }

        /// <summary>
        /// Throws only when an error code key is present. A listed integer code gets its message,
        /// an unlisted integer gets "Unknown error code", and a non-integer value gets "Unexpected
        /// error code type" with the code left at -1. An error message string without a code does
        /// not throw. For example, code 233492490 throws with "Animation resources are missing".
        /// </summary>
        private static void CheckError(ActionDescriptor descriptor)
        {
            var app = descriptor.Application;
            var errorCodePropKey = app.CharIDToTypeID(errorCodeKey);
            string errorMessage = null;
            int code = -1;
            if (descriptor.HasKey(errorCodePropKey))
            {
                if (descriptor.GetType(errorCodePropKey) == PsDescValueType.psIntegerType)
                {
                    code = descriptor.GetInteger(errorCodePropKey);
                    if (errorCodes.ContainsKey(code))
                    {
                        errorMessage = errorCodes[code];
                    }
                    else
                    {
                        errorMessage = "Unknown error code";
                    }
                }
                else
                {
                    errorMessage = "Unexpected error code type";
                }
            }

            string comment = null;
            var errorMessagePropKey = app.CharIDToTypeID(errorMessageKey);
            if (descriptor.HasKey(errorMessagePropKey) && descriptor.GetType(errorMessagePropKey) == PsDescValueType.psStringType)
            {
                comment = descriptor.GetString(errorMessagePropKey);
            }

            if (errorMessage != null)
            {
                throw new PlugInException(code, errorMessage, comment);
            }
        }

        /// <summary>
        /// populate adds arguments to the command before it is sent, as GetMaskExportDescriptor
        /// does with the path. The error check runs on the unwrapped object because that is where
        /// the error keys are.
        /// </summary>
        private static ActionDescriptor ExecuteSimpleCommand(Application app, string commandKey, Action<ActionDescriptor> populate = null)
        {
            var action = CreateSimpleCommand(app, commandKey);
            populate?.Invoke(action);
            var result = SendCommand(action);
            // first take object value with id
            var action2 = ExtractResultDescriptor(result);
            // then check for error
            CheckError(action2);
            return action2;
        }

        public static ActionDescriptor GetVersionDescriptor(Application app)
        {
            return ExecuteSimpleCommand(app, getVersionKey);
        }
        
        
        /// <summary>
        /// The missing-animation-resources error is turned into an empty descriptor, which
        /// GetFrameAnimationFromSavedState reads as zero frames; any other plug-in error is
        /// rethrown.
        /// </summary>
        public static ActionDescriptor GetAnimationDescriptor(Application app)
        {
            try
            {
                return ExecuteSimpleCommand(app, getAnimationKey);
            }
            catch (PlugInException e)
            {
                const int animationResourcesAreMissingError = 233492490;
                if (e.ErrorCode == animationResourcesAreMissingError)
                {
                    return PS.CreateActionDescriptor();
                }
                throw;
            }
        }
        
        public static ActionDescriptor GetMaskExportDescriptor(Application app, string path)
        {
            // The lambda captures path and adds it under "Path", with false under "Algn", before
            // the command is sent.
            ActionDescriptor result = ExecuteSimpleCommand(app, getMaskKey, descriptor =>
            {
                var pathKey = app.CharIDToTypeID("Path");
                var scaleToFitKey = app.CharIDToTypeID("Algn");
                descriptor.PutString(pathKey, path);
                descriptor.PutBoolean(scaleToFitKey, false);
            });
            return result;
        }
        
        /// <summary>
        /// CheckKey throws if a key is missing or has another type. For example, a reply with 2 and
        /// 5 gives Version 2.5.
        /// </summary>
        public static System.Version GetVersion(Application app)
        {
            var versionDescriptor = GetVersionDescriptor(app);
            var majorVersionKey = app.CharIDToTypeID(PlugInUtils.majorVersionKey);
            var minorVersionKey = app.CharIDToTypeID(PlugInUtils.minorVersionKey);
            
            // checking key in descriptor should imitate internal check of action manager so my code will be considered compatible with it's internal compatible version code
            // see Photoshop\Source\DescriptorFramework\DescriptorUtils.cpp CheckPlugInVersions
            versionDescriptor.CheckKey(majorVersionKey, PsDescValueType.psIntegerType);
            versionDescriptor.CheckKey(minorVersionKey, PsDescValueType.psIntegerType);
            
            // now just take version
            var majorVersion = versionDescriptor.GetInteger(majorVersionKey);
            var minorVersion = versionDescriptor.GetInteger(minorVersionKey);
            
            return new System.Version(majorVersion, minorVersion);
        }

        public static ActionDescriptor ExportCurrentLayerMask(Application app, string path)
        {
            return GetMaskExportDescriptor(app, path);
        }
    }
}
