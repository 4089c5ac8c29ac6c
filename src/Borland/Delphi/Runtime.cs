/*
 * Runtime support for the Delphi-built units and forms. TRuntimeHelpersHelper passes a type handle
 * to the .NET runtime, which lets a caller force that type's static constructor to run, and the
 * forms' static constructors use it on their unit classes. DelphiObject keeps the handle of the
 * type its instances have, given when it is built or later through SetInstanceType. The attribute
 * classes only mark code: their constructors keep none of their arguments.
 */
using System;
using System.Runtime.CompilerServices;

namespace Borland.Delphi
{
    public class TRuntimeHelpersHelper
    {
        public static void RunClassConstructor(RuntimeTypeHandle AType)
        {
            // The runtime runs a static constructor at most once, so a second call for the same
            // handle does nothing more.
            RuntimeHelpers.RunClassConstructor(AType);
        }
    } // TRuntimeHelpersHelper

    /// <summary>
    /// Meta object of a class: it records the type whose instances it describes.
    /// </summary>
    public class DelphiObject
    {
        protected RuntimeTypeHandle FInstanceTypeHandle;

        public DelphiObject()
        {
        }

        public DelphiObject(RuntimeTypeHandle AInstanceTypeHandle)
        {
            FInstanceTypeHandle = AInstanceTypeHandle;
        }

        public void SetInstanceType(RuntimeTypeHandle AInstanceTypeHandle)
        {
            FInstanceTypeHandle = AInstanceTypeHandle;
        }
    } // DelphiObject

    public class TUnitNameAttribute : Attribute
    {
        public TUnitNameAttribute(string AUnitName)
        {
        }
    } // TUnitNameAttribute

    public class TAliasTypeAttribute : Attribute
    {
        public TAliasTypeAttribute(Type AType)
        {
        }
    } // TAliasTypeAttribute

    public class Constants
    {
    } // Constants

    public class TGlobalRTLObjectCache
    {
    } // TGlobalRTLObjectCache

    public class TClassHelperBase
    {
    } // TClassHelperBase

    public class MessageMethodAttribute : Attribute
    {
    } // MessageMethodAttribute

    public class RuntimeRequiredAttribute : Attribute
    {
    } // RuntimeRequiredAttribute

    public class TMethodAttribute : Attribute
    {
    } // TMethodAttribute

    public class TClassHelperAttribute : Attribute
    {
    } // TClassHelperAttribute

    public class TObjectHelper
    {
    } // TObjectHelper

    public class TAliasTypeBase
    {
    } // TAliasTypeBase

    public class TArrayHelper
    {
    } // TArrayHelper
} // Borland.Delphi

namespace Borland.Delphi.System
{
    public class _TClass
    {
    } // _TClass
} // Borland.Delphi.System
