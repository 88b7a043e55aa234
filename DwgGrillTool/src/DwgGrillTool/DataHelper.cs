/*
 * Saves the grouping of a drawing's texts into cabInfo, pdListInfo and pdBomInfo objects to a
 * binary file and rebuilds it later. SaveTmpData copies the live graph into the serializable Tmp
 * mirrors, keeping values and handles but no ObjectIds or extents. It writes the pair [cab list,
 * text list] to the path set by SetTmpDataPath. ReadTmpData reads that pair back through
 * TmpDataBinder, copies stored values onto the caller's textInfo objects matched by handle, and
 * rebuilds the cab tree with extents recomputed from them. SetTmpDataPath should run first, or the
 * relative default path is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Teigha.Geometry;
namespace DwgGrillTool
{
	/// <summary>
	/// Back-references point at mirror objects, so the saved graph keeps its cycles;
	/// BinaryFormatter writes each shared object once and restores the sharing.
	/// </summary>
	[Serializable]
	public class textInfoTmp
	{
		public string sText;
		public string sVal;
		public string handle;
		public double xPoint;
		public double yPoint;
		public pdBomInfoTmp bom = null;
		public pdListInfoTmp pdInfo = null;
		public cabInfoTmp cab = null;
		public TxtType txtType = TxtType.UNUSED;
	}
	[Serializable]
	public class pdBomInfoTmp
	{
		public string Type = "";
		public List<textInfoTmp> txtList = new List<textInfoTmp> ();
		public bool isBom = false;
	}
	[Serializable]
	public class pdListInfoTmp
	{
		public string Type = "";
		public int num = 0;
		public bool isBom = false;
		public int Flag = 0;
		public List<pdBomInfoTmp> bomArray = new List<pdBomInfoTmp> ();
		public cabInfoTmp cab = null;
		public int oldNum = 0;
	}
	[Serializable]
	public class cabInfoTmp
	{
		public string CurrentLayout;
		public string sName = "";
		public List<textInfoTmp> cabNameTextList = new List<textInfoTmp> ();
		public List<pdListInfoTmp> pdListInfoArray = new List<pdListInfoTmp> ();
	}
	/// <summary>
	/// Called for every type named in the stream; anything IsAllowed rejects throws
	/// SerializationException, which aborts DeSerialize before that type is created.
	/// </summary>
	internal sealed class TmpDataBinder : SerializationBinder
	{
		public override Type BindToType (string assemblyName, string typeName)
		{
			Type type = Type.GetType (typeName + ", " + assemblyName, false);
			if (type == null || !TmpDataBinder.IsAllowed (type)) {
				throw new SerializationException ("Unexpected type in temporary data: " + typeName);
			}
			return type;
		}
		/// <summary>
		/// Arrays and List&lt;T&gt; are judged by element type, recursively: List&lt;cabInfoTmp&gt;
		/// and the cabInfoTmp[] inside it pass, while List&lt;DateTime&gt; fails because DateTime
		/// is not primitive.
		/// </summary>
		private static bool IsAllowed (Type type)
		{
			if (type.IsArray) {
				return TmpDataBinder.IsAllowed (type.GetElementType ());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>)) {
				return TmpDataBinder.IsAllowed (type.GetGenericArguments () [0]);
			}
			return type.IsPrimitive
				|| type == typeof(object)
				|| type == typeof(string)
				|| type == typeof(ArrayList)
				|| type == typeof(TxtType)
				|| type == typeof(textInfoTmp)
				|| type == typeof(pdBomInfoTmp)
				|| type == typeof(pdListInfoTmp)
				|| type == typeof(cabInfoTmp);
		}
	}
	public class DataHelper
	{
		/// <summary>
		/// Relative, so it resolves against the current directory until SetTmpDataPath replaces it.
		/// </summary>
		private static string _openedFileTmpData = "TmpData/tmp.dat";
		/// <summary>
		/// Keys the file on the drawing's content: a readable file maps to TmpData/&lt;32 uppercase
		/// hex digits&gt;.dat under the application folder, and a missing or unhashable one maps to
		/// TmpData/tmp.dat there, shared by all such drawings. Any change to the file's bytes
		/// changes the name, so earlier data is no longer found.
		/// </summary>
		public static void SetTmpDataPath (string openedFilePath)
		{
			string str = DataHelper.GetFileMd5 (openedFilePath) + ".dat";
			DataHelper._openedFileTmpData = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "TmpData");
			if (!Directory.Exists (DataHelper._openedFileTmpData)) {
				Directory.CreateDirectory (DataHelper._openedFileTmpData);
			}
			DataHelper._openedFileTmpData = Path.Combine (DataHelper._openedFileTmpData, str);
		}
		/// <summary>
		/// FileShare.ReadWrite lets the hash be read while another handle has the file open for
		/// writing; any error yields the same fallback as a missing file.
		/// </summary>
		public static string GetFileMd5 (string filePath)
		{
			string result;
			if (!File.Exists (filePath)) {
				result = "tmp";
			} else {
				string text = "";
				try {
					MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider ();
					try {
						FileStream fileStream = new FileStream (filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						byte[] array;
						try {
							array = mD5CryptoServiceProvider.ComputeHash (fileStream);
							fileStream.Flush ();
						} finally {
							fileStream.Close ();
						}
						text = BitConverter.ToString (array);
						text = text.Replace ("-", "");
					} finally {
						if (mD5CryptoServiceProvider != null) {
							mD5CryptoServiceProvider.Dispose ();
						}
					}
				} catch {
					result = "tmp";
					return result;
				}
				result = text;
			}
			return result;
		}
		/// <summary>
		/// FileMode.Create overwrites any existing file at the current path.
		/// </summary>
		public static void ToSerialize (object obj)
		{
			FileStream fileStream = new FileStream (DataHelper._openedFileTmpData, FileMode.Create);
			try {
				BinaryFormatter binaryFormatter = new BinaryFormatter ();
				binaryFormatter.Serialize (fileStream, obj);
			} finally {
				fileStream.Close ();
			}
		}
		/// <summary>
		/// Expects the ArrayList that SaveTmpData writes; a disallowed type or corrupt data throws
		/// to the caller, and the stream is closed either way.
		/// </summary>
		public static ArrayList DeSerialize ()
		{
			FileStream fileStream = new FileStream (DataHelper._openedFileTmpData, FileMode.Open, FileAccess.Read, FileShare.Read);
			try {
				BinaryFormatter binaryFormatter = new BinaryFormatter ();
				binaryFormatter.Binder = new TmpDataBinder ();
				ArrayList result = (ArrayList)binaryFormatter.Deserialize (fileStream);
				return result;
			} finally {
				fileStream.Close ();
			}
		}
		/// <summary>
		/// A missing file and a failed delete are both ignored.
		/// </summary>
		public static void DeleteTmpData ()
		{
			try {
				if (File.Exists (DataHelper._openedFileTmpData)) {
					File.Delete (DataHelper._openedFileTmpData);
				}
			} catch {
			}
		}
		/// <summary>
		/// Empty input on either side deletes the earlier file instead of writing an empty one.
		/// Only texts whose txtType is not UNUSED are copied; a cab or bom text that is UNUSED
		/// finds no copy below and drops out of the saved tree.
		/// </summary>
		public static void SaveTmpData (List<cabInfo> cabList, List<textInfo> txtList)
		{
			if (cabList == null || cabList.Count == 0) {
				DataHelper.DeleteTmpData ();
			} else {
				if (txtList == null || txtList.Count == 0) {
					DataHelper.DeleteTmpData ();
				} else {
					List<textInfoTmp> list = new List<textInfoTmp> ();
					foreach (textInfo current in txtList) {
						if (current.txtType != TxtType.UNUSED) {
							textInfoTmp textInfoTmp = new textInfoTmp ();
							textInfoTmp.sText = current.sText;
							textInfoTmp.sVal = current.sVal;
							textInfoTmp.handle = current.handle;
							textInfoTmp.xPoint = current.point.X;
							textInfoTmp.yPoint = current.point.Y;
							textInfoTmp.txtType = current.txtType;
							list.Add (textInfoTmp);
						}
					}
					List<cabInfoTmp> list2 = new List<cabInfoTmp> ();
					foreach (cabInfo current2 in cabList) {
						cabInfoTmp cabInfoTmp = new cabInfoTmp ();
						cabInfoTmp.sName = current2.sName;
						cabInfoTmp.CurrentLayout = current2.CurrentLayout;
						foreach (textInfo current3 in current2.cabNameTextList) {
							// The first copy with an equal handle wins; copies are shared with the
							// flat list, not duplicated.
							foreach (textInfoTmp current4 in list) {
								if (current4.handle == current3.handle) {
									current4.cab = cabInfoTmp;
									cabInfoTmp.cabNameTextList.Add (current4);
									break;
								}
							}
						}
						foreach (pdListInfo current5 in current2.pdListInfoArray) {
							pdListInfoTmp t = new pdListInfoTmp ();
							t.Type = current5.Type;
							t.num = current5.num;
							t.isBom = current5.isBom;
							t.Flag = current5.Flag;
							t.cab = cabInfoTmp;
							t.oldNum = current5.oldNum;
							foreach (pdBomInfo current6 in current5.bomArray) {
								pdBomInfoTmp pdBomInfoTmp = new pdBomInfoTmp ();
								pdBomInfoTmp.Type = current6.Type;
								pdBomInfoTmp.isBom = current6.isBom;
								foreach (textInfo current7 in current6.txtList) {
									foreach (textInfoTmp current8 in list) {
										if (current8.handle == current7.handle) {
											current8.bom = pdBomInfoTmp;
											current8.pdInfo = t;
											pdBomInfoTmp.txtList.Add (current8);
											break;
										}
									}
								}
								t.bomArray.Add (pdBomInfoTmp);
							}
							cabInfoTmp.pdListInfoArray.Add (t);
						}
						list2.Add (cabInfoTmp);
					}
					if (list2.Count > 0) {
						ArrayList arrayList = new ArrayList ();
						arrayList.Add (list2);
						arrayList.Add (list);
						DataHelper.ToSerialize (arrayList);
					}
				}
			}
		}
		/// <summary>
		/// Returns false when the file is missing or either stored list is empty. txtList must
		/// already hold the drawing's textInfo objects: stored values go onto those with matching
		/// handles, and unmatched stored texts are ignored. New cabInfo objects are appended to
		/// cabList without clearing it.
		/// </summary>
		public static bool ReadTmpData (ref List<cabInfo> cabList, ref List<textInfo> txtList)
		{
			bool result;
			if (!File.Exists (DataHelper._openedFileTmpData)) {
				result = false;
			} else {
				ArrayList arrayList = DataHelper.DeSerialize ();
				// The indexes follow the order in which SaveTmpData adds the lists; another layout
				// makes these casts throw.
				List<cabInfoTmp> list = (List<cabInfoTmp>)arrayList [0];
				List<textInfoTmp> list2 = (List<textInfoTmp>)arrayList [1];
				if (list == null || list.Count == 0) {
					result = false;
				} else {
					if (list2 == null || list2.Count == 0) {
						result = false;
					} else {
						// Texts absent from the file keep their current values, including txtType.
						foreach (textInfoTmp current in list2) {
							foreach (textInfo current2 in txtList) {
								if (current2.handle == current.handle) {
									current2.sText = current.sText;
									current2.sVal = current.sVal;
									current2.point = new Point2d (current.xPoint, current.yPoint);
									current2.txtType = current.txtType;
								}
							}
						}
						foreach (cabInfoTmp current3 in list) {
							cabInfo cabInfo = new cabInfo ();
							cabInfo.sName = current3.sName;
							cabInfo.CurrentLayout = current3.CurrentLayout;
							// The first matched name text sets the cab's extents and later ones
							// grow it; Extents3d is a struct, so the assignment copies and growth
							// never alters the text's own extents.
							bool first = true;
							foreach (textInfoTmp current4 in current3.cabNameTextList) {
								foreach (textInfo current5 in txtList) {
									if (current5.handle == current4.handle) {
										current5.cab = cabInfo;
										cabInfo.cabNameTextList.Add (current5);
										if (first) {
											cabInfo.extents = current5.extents;
											first = false;
											break;
										}
										cabInfo.extents.AddExtents (current5.extents);
										break;
									}
								}
							}
							first = true;
							foreach (pdListInfoTmp current6 in current3.pdListInfoArray) {
								pdListInfo pdListInfo = new pdListInfo ();
								pdListInfo.Type = current6.Type;
								pdListInfo.num = current6.num;
								pdListInfo.isBom = current6.isBom;
								pdListInfo.Flag = current6.Flag;
								pdListInfo.cab = cabInfo;
								pdListInfo.oldNum = current6.oldNum;
								foreach (pdBomInfoTmp current7 in current6.bomArray) {
									pdBomInfo pdBomInfo = new pdBomInfo ();
									pdBomInfo.Type = current7.Type;
									pdBomInfo.isBom = current7.isBom;
									// Each bom starts its own extents from its first matched text,
									// reusing the same flag.
									first = true;
									foreach (textInfoTmp current8 in current7.txtList) {
										foreach (textInfo current9 in txtList) {
											if (current8.handle == current9.handle) {
												current9.bom = pdBomInfo;
												current9.pdInfo = pdListInfo;
												pdBomInfo.txtList.Add (current9);
												if (first) {
													pdBomInfo.extents = current9.extents;
													first = false;
												} else {
													pdBomInfo.extents.AddExtents (current9.extents);
												}
												// Cabinet extents also grow to cover every BOM
												// label, not just its name labels; with no name
												// label matched, the first BOM label sets them.
												if (cabInfo.extents == default(Teigha.DatabaseServices.Extents3d)) {
													cabInfo.extents = current9.extents;
												} else {
													cabInfo.extents.AddExtents (current9.extents);
												}
												break;
											}
										}
									}
									pdListInfo.bomArray.Add (pdBomInfo);
								}
								cabInfo.pdListInfoArray.Add (pdListInfo);
							}
							cabList.Add (cabInfo);
						}
						result = true;
					}
				}
			}
			return result;
		}
	}
}
