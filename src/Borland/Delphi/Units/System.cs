/*
 * Provides shared runtime state and helpers: month-length tables, the default ANSI encoding, the
 * main thread, and a cache that maps each runtime type to its meta object. The static constructor
 * fills the fixed fields and then calls Initialize. GetMetaObject is the central path: TypeOf
 * sends non-meta objects to it. It looks up the cache and, on a miss, resolves a meta object by
 * reflection, falls back to the base type recursively, and stores the result. Length and
 * CompareText treat a null string as empty.
 */
namespace Borland.Delphi.Units {

	using global::System;
	using global::System.IO;
	using global::System.Text;
	using global::System.Reflection;
	using global::System.Windows.Forms;
	using global::System.Collections;
	using global::System.ComponentModel;
	using global::System.Diagnostics;
	using global::System.Runtime.CompilerServices;
	using global::System.Runtime.InteropServices;
	using global::System.Globalization;
	using global::System.Threading;
	
	public sealed class System {
		
		public static Encoding AnsiEncoding;
		
		/// <summary>
		/// Row 0 holds the month lengths of a common year and row 1 those of a leap year, as the
		/// February entries (28 and 29) show.
		/// </summary>
		public static readonly ushort[][] MonthDays;
		
		public static int RandSeed;
		
		// Runtime object cache
		public static object RTLObjectCache;
		
		// Exception currently being handled
		public static object ExceptObject;
		
		public static TVCLFreeNotify VCLFreeNotify;
		
		public static TVCLGetClassName VCLGetClassName;
		
		public static bool TraditionalClassNames;
		
		public static IProxySystemSupport ProxySystemSupport;
		
		internal static Thread LMainThread;
		
		internal static int LastRandSeed;
		
		internal static Hashtable MetaTypeMap;
		
		internal static Hashtable MethodMaps;
		
		internal static _FinalizeHandler OnProcessExit;
		
		static System() {
			// MonthDays and the other fields are set before Initialize runs, so any code that
			// Initialize reaches already sees the tables.
			MonthDays = new ushort[][] {
				new ushort[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 },
				new ushort[] { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 }
			};
			RandSeed = 0;
			TraditionalClassNames = false;
			ProxySystemSupport = null;
			LastRandSeed = -1;
			// Initialize runs on whichever thread first triggers this static constructor, and that
			// thread becomes LMainThread.
			Initialize();
		}
		
		internal static void InitMetaTypeMap() {
			// Lazily creates the cache, so GetMetaObject can be called before anything else has
			// touched MetaTypeMap.
			if ((MetaTypeMap == null)) {
				MetaTypeMap = new Hashtable();
			}
		}
		
		// Copy-on-write insertion of meta instance entry into MetaTypeMap
		internal static void AddtoMetaTypeMap(RuntimeTypeHandle ATypeHandle, object AClass) {
			// Adds to a copy and only then swaps the reference, so a reader never sees the table
			// that MetaTypeMap points to while it is being changed. An existing entry for the
			// handle is kept and the new one is dropped.
			Hashtable ht = (MetaTypeMap.Clone() as Hashtable);
			if (!ht.Contains(ATypeHandle)) {
				ht.Add(ATypeHandle, AClass);
			}
			MetaTypeMap = ht;
		}
		
		public static DelphiObject GetMetaObject(RuntimeTypeHandle ATypeHandle) {
			DelphiObject AClass;
			Type TheType;
			Type NestedType;
			Type[] NoParams;
			ConstructorInfo TheConstructor;
			InitMetaTypeMap();
			// A cache hit returns at once; the reflection below runs only on the first request for
			// each type handle.
			AClass = (MetaTypeMap[ATypeHandle] as DelphiObject);
			if ((AClass == null)) {
				NestedType = Type.GetTypeFromHandle(ATypeHandle);
				TheType = NestedType;
				// Look up the nested meta type unless the type is a meta type itself
				if (!TheType.IsSubclassOf(typeof(DelphiObject))) {
					NestedType = TheType.GetNestedType(("Meta" + TheType.Name), (BindingFlags.NonPublic | BindingFlags.Public));
				}
				if ((NestedType != null)) {
					AClass = (NestedType.GetField("Instance").GetValue(null) as DelphiObject);
				}
				else {
					// With no meta type of its own, the type borrows its nearest ancestor's meta
					// class through a recursive call. That call caches the ancestor as well, and
					// the recursion ends at a type with no base.
					TheType = TheType.BaseType;
					if ((TheType != null)) {
						TheType = GetMetaObject(TheType.TypeHandle).GetType();
						if (TheType.IsSubclassOf(typeof(DelphiObject))) {
							NoParams = new Type[0];
							TheConstructor = TheType.GetConstructor(NoParams);
							if ((TheConstructor != null)) {
								// Builds a fresh instance of the ancestor's meta class and
								// retargets it to the requested handle. Without the retarget it
								// would describe the ancestor instead.
								AClass = (TheConstructor.Invoke(null) as DelphiObject);
								// Make sure we initialize with the ATypeHandle here (class could have
								// been derived from the direct ancestor)
								AClass.SetInstanceType(ATypeHandle);
							}
						}
					}
					if ((AClass == null)) {
						// The final fallback when no ancestor yields a meta class with a public
						// parameterless constructor.
						AClass = new DelphiObject(ATypeHandle);
					}
				}
				// Add AClass to the meta type cache
				AddtoMetaTypeMap(ATypeHandle, AClass);
			}
			return AClass;
		}
		
		public static DelphiObject TypeOf(object Obj) {
			DelphiObject Result;
			// Null returns null. An object that is already a meta object is returned as itself
			// rather than looked up.
			if ((Obj != null)) {
				if ((Obj is DelphiObject)) {
					Result = (Obj as DelphiObject);
				}
				else {
					Result = GetMetaObject(Obj.GetType().TypeHandle);
				}
			}
			else {
				Result = null;
			}
			return Result;
		}
		
		// Retrieves the value of the Message constant used in message methods
		internal static int GetMessageID(object Obj) {
			// Takes the value of the first public field of the object's type and casts it to int.
			// The cast throws if that field is not an int.
			FieldInfo Field = Obj.GetType().GetFields()[0];
			int Result = ((int)(Field.GetValue(Obj)));
			return Result;
		}

		public static int Length([In()] string Dest) {
			int Result = 0;
			// Null counts as length 0, so callers need no separate null check.
			if ((Dest != null)) {
				Result = Dest.Length;
			}
			return Result;
		}
		
		public static int CompareText([In()] string L, [In()] string R) {
			int Result;
			int I;
			char LC;
			char RC;
			int LLength = Length(L);
			int RLength = Length(R);
			// The index is 1-based, as in the source language, and is shifted by one when reading.
			// Characters are compared by their raw code values, with no case folding. The first
			// differing character decides the result: for "ab" and "aC", 'b' (98) > 'C' (67), so
			// the result is 1.
			for (I = 1; (I <= LLength) && (I <= RLength); I++) {
				LC = L[(I - 1)];
				RC = R[(I - 1)];
				if ((LC != RC)) {
					if ((LC < RC)) {
						return -1;
					}
					else {
						return 1;
					}
				}
			}
			// If all shared characters match, the longer string is greater. For "abc" against
			// "ab", the loop exits with I = 3, which is still <= 3, so the result is 1. Two equal
			// strings, or two nulls, give 0.
			if ((I <= LLength)) {
				Result = 1;
			}
			else {
				if ((I <= RLength)) {
					Result = -1;
				}
				else {
					Result = 0;
				}
			}
			return Result;
		}

		public static void Initialize() {
			RTLObjectCache = new Borland.Delphi.TGlobalRTLObjectCache();
			// Basic initialization
			AnsiEncoding = Encoding.Default;
			LMainThread = Thread.CurrentThread;
		}

		private sealed class TypeRefs {

			private object TObject;
		
			private Attribute TCustomAttribute;
		
			private Exception Exception;
		
			private TClassHelperBase TClassHelperBase;
		
			private MessageMethodAttribute MessageMethodAttribute;
		
			private RuntimeRequiredAttribute RuntimeRequiredAttribute;
		
			private TUnitNameAttribute TUnitNameAttribute;
		
			private TMethodAttribute TMethodAttribute;
		
			private TClassHelperAttribute TClassHelperAttribute;
		
			private IFreeNotify IFreeNotify;
		
			private MemberInfo TMethodCode;
		
			private TObjectHelper TObjectHelper;
		
			private object TInterfacedObject;
		
			private TAliasTypeBase TAliasTypeBase;
		
			private TAliasTypeAttribute TAliasTypeAttribute;
			
			private ushort[] TDayTable;
		
			private TVCLFreeNotify TVCLFreeNotify;
		
			private TVCLGetClassName TVCLGetClassName;
		
			private IProxySystemSupport IProxySystemSupport;
			
			private TArrayHelper TArrayHelper;
		
			private TRuntimeHelpersHelper TRuntimeHelpersHelper;

		}
	}
}
