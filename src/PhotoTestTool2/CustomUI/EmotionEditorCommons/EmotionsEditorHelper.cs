/*
 * Keeps one emotion model and three lists of doubles (face values, emotion values, face angles)
 * and moves them between an editable parameter record, a text file and a text export.
 * SetEmotionValues fills the lists from the record's comma-separated invariant strings, and
 * GetNewEditableParams writes them back. LoadValues reads a file through LoadValuesFromTXT and
 * replaces the state only after the whole file parses. EmotionValuesToString writes the line
 * layout that the file reader expects. Format errors are raised as a private exception type and
 * shown in an error message box.
 */
using SystemDialogs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection.Converters;
using static PhotoTestTool2.Methods.SQMethodEmotions;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

#nullable enable

namespace PhotoTestTool2.CustomUI.EmotionEditorCommons
{
	public class EmotionsEditorHelper
	{
		/// <summary>
		/// Lets LoadValues catch only format errors; I/O errors from opening or reading the file
		/// still reach the caller.
		/// </summary>
		[Serializable]
		private class EmotionsParseException : Exception
		{
			public EmotionsParseException(string message) : base(message)
			{
			}
		}

		private readonly IMessageBoxProvider messageBoxProvider;

		private const string modelLineStart = "model=";

		/// <summary>
		/// Stays csam until Init or a successful LoadValues replaces it.
		/// </summary>
		private Models model = Models.csam;

		private readonly List<double> emotionsValues = new();
		private readonly List<double> faceValues = new();
		private readonly List<double> faceAngles = new();

		public EmotionsEditorHelper(IMessageBoxProvider messageBoxProvider)
		{
			this.messageBoxProvider = messageBoxProvider;
		}

		public void Init(Models newModel)
		{
			model = newModel;
		}

		/// <summary>
		/// Produces the layout LoadValuesFromTXT reads back: a model=&lt;name&gt; line, then for
		/// face values, emotion values and face angles in that order a name line, a
		/// number=&lt;count&gt; line and one line of comma-joined values.
		/// </summary>
		public string EmotionValuesToString()
		{
			StringBuilder result = new StringBuilder();
			result.AppendLine($"{modelLineStart}{model}");
# pragma warning disable IDE0045
			NumberFormatInfo floatFormat = DoubleParamConverter.GetFloat3NumberFormat();
# pragma warning restore IDE0045
			AppendValues(faceValues, "Face Values", floatFormat, result);
			AppendValues(emotionsValues, "Emotions Values", floatFormat, result);
			AppendValues(faceAngles, "Face Angles", floatFormat, result);
			return result.ToString();
		}

		/// <summary>
		/// Joins with invariant culture so SetEmotionValues can parse the result back; an empty
		/// list becomes a single space, which SetEmotionValues treats as blank and skips, so an
		/// empty list leaves the target list unchanged instead of clearing it.
		/// </summary>
		private static string ValueArrayToString(IEnumerable<double> source)
		{
			string retVal = string.Join(",", source.Select(x => x.ToString(CultureInfo.InvariantCulture)));
			if (retVal.Length == 0)
			{
				retVal = " ";
			}

			return retVal;
		}

		/// <summary>
		/// Overwrites the model and the three value strings on the given record from the current
		/// state and returns it; its other fields keep what the caller passed.
		/// </summary>
		public EditableParamsStruct GetNewEditableParams(EditableParamsStruct originalParams)
		{
			originalParams.Model = model;
			originalParams.EmotionValues = ValueArrayToString(emotionsValues);
			originalParams.FaceValues = ValueArrayToString(faceValues);
			originalParams.FaceAngles = ValueArrayToString(faceAngles);
			return originalParams;
		}

		/// <summary>
		/// A list is replaced only when its string is non-blank, so a null, empty or whitespace
		/// field leaves that list as it was. A token that does not parse throws FormatException,
		/// and by then that list has already been cleared and partly refilled.
		/// </summary>
		public void SetEmotionValues(EditableParamsStruct target)
		{
			if (!string.IsNullOrWhiteSpace(target.EmotionValues))
			{
				emotionsValues.Clear();
				string[] values = target.EmotionValues.Split(',');
				foreach (string value in values)
				{
					emotionsValues.Add(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
				}
			}

			if (!string.IsNullOrWhiteSpace(target.FaceValues))
			{
				faceValues.Clear();
				string[] values = target.FaceValues.Split(',');
				foreach (string value in values)
				{
					faceValues.Add(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
				}
			}

			if (!string.IsNullOrWhiteSpace(target.FaceAngles))
			{
				faceAngles.Clear();
				string[] values = target.FaceAngles.Split(',');
				foreach (string value in values)
				{
					faceAngles.Add(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// Sections may come in any order, but the model line and each section may appear only
		/// once; blank lines are skipped and any other unknown line throws.
		/// </summary>
		private static (Models, double[], double[], double[]) LoadValuesFromTXT(string path)
		{
			double[]? faceValuesArr = null;
			double[]? emotionsValuesArr = null;
			double[]? faceAglesArr = null;
			Models localModel = Models.csam;
			bool modelParsed = false;

			using StreamReader reader = new StreamReader(path);
			string? line = reader.ReadLine();
			while (line != null)
			{
				switch (line)
				{
					// The text after the prefix must name a Models member; a repeated model line
					// throws even when it parses.
					case not null when line.StartsWith(modelLineStart, StringComparison.Ordinal):
						{
							if (!Enum.TryParse(line.Replace(modelLineStart, ""), out localModel))
							{
								throw new EmotionsParseException(StringResources.EmotionError_CantParseModel);
							}

							if (modelParsed)
							{
								throw new EmotionsParseException(StringResources.EmotionError_ModelWereAlreadyParsed);
							}

							modelParsed = true;
							break;
						}
					case "Face Values":
						{
							if (faceValuesArr != null)
							{
								throw new EmotionsParseException(StringResources.EmotionError_FaceValuesWereAlreadyParsed);
							}

							// ReadValues consumes the count line and the value line, so the loop
							// resumes after the section.
							faceValuesArr = ReadValues(reader);
							break;
						}
					case "Emotions Values":
						{
							if (emotionsValuesArr != null)
							{
								throw new EmotionsParseException(StringResources.EmotionError_EmotionValuesWereAlreadyParsed);
							}

							emotionsValuesArr = ReadValues(reader);
							break;
						}
					case "Face Angles":
						{
							if (faceAglesArr != null)
							{
								throw new EmotionsParseException(StringResources.EmotionError_FaceAnglesAlreadyParsed);
							}

							faceAglesArr = ReadValues(reader);
							break;
						}
					// Empty lines match no case and are ignored; only non-empty lines that matched
					// nothing above reach this.
					case not "":
						{
							throw new EmotionsParseException(string.Format(StringResources.ErrorUnexpectedLineOfInputFmt1, line));
						}
				}

				line = reader.ReadLine();
			}

			if (!modelParsed)
			{
				throw new EmotionsParseException(StringResources.EmotionError_ModelMissing);
			}

			if (faceValuesArr is null)
			{
				throw new EmotionsParseException(StringResources.EmotionError_FaceValuesAreMissing);
			}

			if (emotionsValuesArr is null)
			{
				throw new EmotionsParseException(StringResources.EmotionError_EmotionValuesAreMissing);
			}

			if (faceAglesArr is null)
			{
				// Files without a Face Angles section still load, with angles 0,0,0.
				faceAglesArr = new double[3];
			}

			return (localModel, faceValuesArr, emotionsValuesArr, faceAglesArr);
		}

		/// <summary>
		/// An empty list writes number=0 and an empty value line; ReadValues accepts that because
		/// RemoveEmptyEntries yields zero parts, matching the count.
		/// </summary>
		private static void AppendValues(List<double> array, string name, IFormatProvider floatFormat, StringBuilder result)
		{
			result.AppendLine(name);
			result.AppendLine($"number={array.Count}");
			if (array.Count > 0)
			{
				result.Append(array[0].ToString(floatFormat));
				for (int i = 1, len = array.Count; i < len; i++)
				{
					result.Append(",").Append(array[i].ToString(floatFormat));
				}
			}

			result.AppendLine();
		}

		private static string ReadNotNullLine(StreamReader reader)
		{
			string? retVal = reader.ReadLine();
			if (retVal is null)
			{
				throw new EmotionsParseException(StringResources.ErrorUnexpectedEndOfInput);
			}

			return retVal;
		}
		/// <summary>
		/// Needs a number=&lt;count&gt; line, then a value line whose non-empty comma-separated
		/// parts equal the count exactly. E.g. number=3 with "1,2,,3" gives three parts and passes;
		/// with "1,2" it throws, reporting 3 expected and 2 found.
		/// </summary>
		private static double[] ReadValues(StreamReader reader)
		{
			string line1 = ReadNotNullLine(reader);

			if (!line1.StartsWith("number=", StringComparison.Ordinal))
			{
				throw new EmotionsParseException(StringResources.EmotionError_CanTParseValuesCount);
			}

			if (!int.TryParse(line1.Replace("number=", ""), NumberStyles.Integer, PhotoUtils.INVARIANT_CULTURE, out int count))
			{
				throw new EmotionsParseException(StringResources.EmotionError_CanTParseValuesCount);
			}

			string line2 = ReadNotNullLine(reader);
			string[] parts = line2.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != count)
			{
				throw new EmotionsParseException(string.Format(StringResources.EmotionError_InvalidValuesCountFmt2, count, parts.Length));
			}

			double[] result = new double[count];
			for (int i = 0; i < count; i++)
			{
				string val = parts[i].Trim();
				if (!double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]))
				{
					throw new EmotionsParseException(string.Format(StringResources.EmotionError_CantParseDoubleValueFmt, val));
				}
			}

			return result;
		}

		/// <summary>
		/// Parses into locals first, so a failed load leaves the model and lists untouched; on
		/// success all four are replaced together.
		/// </summary>
		public bool LoadValues(string path)
		{
			try
			{
				(Models model, double[] faceValues, double[] emotionsValues, double[] faceAngles) = LoadValuesFromTXT(path);
				Init(model);
				this.faceValues.Clear();
				this.emotionsValues.Clear();
				this.faceAngles.Clear();
				this.faceValues.AddRange(faceValues);
				this.emotionsValues.AddRange(emotionsValues);
				this.faceAngles.AddRange(faceAngles);
				return true;
			}
			catch (EmotionsParseException ex)
			{
				string text = string.Format(StringResources.ErrorCanTLoadDataFmt1, ex.Message);
				_ = messageBoxProvider.Show(text, StringResources.MBTitleError, UserResponseOption.Ok, MessageType.Error, MessageDefaultButton.Button1);
				return false;
			}
		}
	}
}
