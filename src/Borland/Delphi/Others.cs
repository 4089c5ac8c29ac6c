/*
 * Declares contracts without behavior: a hook called before an object is freed, a lookup that
 * reports success as a bool and returns a member through an out parameter, and three delegate
 * types for callbacks.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Borland.Delphi;

namespace Borland.Delphi
{
    public interface IFreeNotify
    {
        void BeforeFree();
    } // IFreeNotify

    public interface IProxySystemSupport
    {
        bool GetMethodAddress([TAliasType(typeof(Borland.Delphi.System._TClass))] Borland.Delphi.System._TClass AClass, [In] string AName, out MemberInfo ACode);
    } // IProxySystemSupport

    public delegate void TVCLFreeNotify(object AInstance);

    public delegate string TVCLGetClassName(Type AType, string ASuggestedName);

    public delegate void _FinalizeHandler();


} // Borland.Delphi
