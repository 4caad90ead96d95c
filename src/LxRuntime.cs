/*
 * Declares static platform-invoke stubs with no managed bodies: each call marshals its arguments
 * into the native host library named in its attribute and hands back whatever that entry point
 * returns. The stubs share no managed state, and no DllImport here sets a calling convention,
 * character set or SetLastError, so the defaults apply to all of them. Each EntryPoint string is
 * spelled the same as its method and binding goes by that string, so a method can be renamed only
 * if the string is left alone. Related stubs sit in blocks by operand type, with signed, unsigned,
 * checked and narrowing variants next to each other.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection.Emit;



namespace Lormerio
{
	/// <summary>
	/// LxRuntime defines all of the low level runtime methods used by the CD compiler.
	/// 
	/// Many of the method names match the CIL instruction they represent, it other cases
	/// the method name reflects the types of operations performed.
	/// </summary>
	public class LxRuntime
	{
		/// <summary>
		/// Takes no arguments and returns object, so nothing the native side acts on is passed
		/// through this signature.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="EndFinally")] public static extern object EndFinally();
		/// <summary>
		/// Source comes first and target second; swapping them still compiles because both are
		/// typed object.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CopyObject")] public static extern void CopyObject(object source, object target);
		/// <summary>
		/// LoadObject and StoreObject take an int type id, while Box and Unbox below take ushort,
		/// so the same id may need a cast depending on which stub receives it; StoreObject puts the
		/// value before the final arg.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadObject")] public static extern object LoadObject(int typeid, object arg);
		[DllImport("xnethost.axe", EntryPoint="StoreObject")] public static extern void StoreObject(int typeid, object val, object arg);
		/// <summary>
		/// With no CharSet given, the string crosses as a null-terminated ANSI string, and the
		/// returned string is copied into managed memory before the marshaler frees the native
		/// buffer with CoTaskMemFree, so the native side must allocate it with CoTaskMemAlloc.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadString")] public static extern string LoadString(string src);
		/// <summary>
		/// The element type arrives as a ushort token beside an int size; a negative size is not
		/// rejected on the managed side.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="NewArray")] public static extern Array NewArray(int size, ushort scaletypetoken);
		/// <summary>
		/// Returns uint although the index parameters of the array stubs are int; converting a
		/// length above int.MaxValue to an index wraps negative under unchecked conversion, e.g.
		/// 2147483648 becomes -2147483648.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadArrayLength")] public static extern uint LoadArrayLength(Array array);
		[DllImport("xnethost.axe", EntryPoint="LoadArrayElement")] public static extern object LoadArrayElement(Array array, int index);
		/// <summary>
		/// The I8 variants carry the long directly instead of through an object-typed parameter or
		/// return, which would box it.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadArrayElementI8")] public static extern long LoadArrayElementI8(Array array, int index);
		/// <summary>
		/// The address comes back as a 32-bit uint rather than an IntPtr, unlike InitObject and the
		/// LoadIndirect stubs, which take IntPtr.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadArrayElementAddress")] public static extern uint LoadArrayElementAddress(Array array, int index);
		[DllImport("xnethost.axe", EntryPoint="StoreArrayElement")] public static extern void StoreArrayElement(Array array, int index, object arg);
		[DllImport("xnethost.axe", EntryPoint="StoreArrayElementI8")] public static extern void StoreArrayElementI8(Array array, int index, long arg);
		/// <summary>
		/// IsInstance and CastClass share one signature, an int type id then the object, and both
		/// return object; how each reacts to a failed match is decided behind the entry point.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="IsInstance")] public static extern object IsInstance(int typeid, object obj);
		[DllImport("xnethost.axe", EntryPoint="CastClass")] public static extern object CastClass(int typeid, object obj);
		/// <summary>
		/// The type id here is ushort, so ids above 65535 wrap when cast down, e.g. (ushort)65536
		/// is 0; BoxI8 instead takes an int id and a long value.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="Box")] public static extern object Box(object arg, ushort typeid);
		[DllImport("xnethost.axe", EntryPoint="BoxI8")] public static extern object BoxI8(long arg, int typeid);
		/// <summary>
		/// Returns a uint rather than the unboxed value, with the id again typed ushort.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="Unbox")] public static extern uint Unbox(object val, ushort typeid);
		/// <summary>
		/// The finally target is a uint address and the catch count a ushort, so at most 65535
		/// catch clauses can be expressed.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="TryEnter")] public static extern void TryEnter(uint finallyAddress, ushort catchcount);
		[DllImport("xnethost.axe", EntryPoint="TryExit")] public static extern void TryExit();
		/// <summary>
		/// The exception is handed over as a managed object parameter, whereas Rethrow below takes
		/// nothing.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="Throw")] public static extern void Throw(System.Exception exception);
		/// <summary>
		/// No parameters and no return value: the locals it acts on are not named in this
		/// signature.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="InitLocalVariables")] public static extern void InitLocalVariables(); 
		/// <summary>
		/// Both sizes are ushort, so a return or parameter area larger than 65535 cannot be
		/// expressed.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ReturnValue")] public static extern void ReturnValue(ushort retsize, ushort paramsize);
		/// <summary>
		/// LoadVirtualFunction takes the receiver and returns a uint, while CallVirtualFunction
		/// takes only the base method token and returns object, so the receiver and any arguments
		/// are not passed through its signature.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadVirtualFunction")] public static extern uint LoadVirtualFunction(object obj, ushort basemethod);
		[DllImport("xnethost.axe", EntryPoint="CallVirtualFunction")] public static extern object CallVirtualFunction(ushort basemethod);
		/// <summary>
		/// Construct gets only a token and returns the new object; ConstructValue returns nothing
		/// and takes two ushort sizes, so the value it builds does not come back through its
		/// signature.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="Construct")] public static extern object Construct(ushort constructtoken);
		[DllImport("xnethost.axe", EntryPoint="ConstructValue")] public static extern void ConstructValue(ushort sizetype, ushort sizeargs);

		/// <summary>
		/// Each int stub takes and returns int; the unchecked and checked arithmetic below follow
		/// the same shape, and only the entry point name tells the variants apart.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="NegI4")] public static extern int NegI4(int val);
		[DllImport("xnethost.axe", EntryPoint="NotI4")] public static extern int NotI4(int val);

		/// <summary>
		/// Comparisons return bool with no MarshalAs, so the default 4-byte Win32 BOOL is read: a
		/// native 0 gives false and any nonzero value, such as 1 or -1, gives true.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CeqI4")] public static extern bool CeqI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CneI4")] public static extern bool CneI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CgtI4")] public static extern bool CgtI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CgeI4")] public static extern bool CgeI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CltI4")] public static extern bool CltI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CleI4")] public static extern bool CleI4(int val1, int val2);
		/// <summary>
		/// The U4 comparisons take int, the same managed signature as the I4 ones, so the bits pass
		/// unchanged, e.g. -1 arrives as the pattern 0xFFFFFFFF, and only the entry point name
		/// differs.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CgtU4")] public static extern bool CgtU4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CgeU4")] public static extern bool CgeU4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CltU4")] public static extern bool CltU4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="CleU4")] public static extern bool CleU4(int val1, int val2);

		[DllImport("xnethost.axe", EntryPoint="AddI4")] public static extern int AddI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="SubI4")] public static extern int SubI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="MulI4")] public static extern int MulI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="DivI4")] public static extern int DivI4(int val1, int val2);
		/// <summary>
		/// Unsigned division and remainder take and return uint, unlike the unsigned comparisons
		/// above, which take int; a caller holding an int must convert first, e.g. unchecked
		/// (uint)-2 is 4294967294.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DivU4")] public static extern uint DivU4(uint val1, uint val2);
		[DllImport("xnethost.axe", EntryPoint="RemI4")] public static extern int RemI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="RemU4")] public static extern uint RemU4(uint val1, uint val2);
		/// <summary>
		/// Shift counts are int for every width, including the long shifts further down.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ShlI4")] public static extern int ShlI4(int val, int shift);
		[DllImport("xnethost.axe", EntryPoint="ShrI4")] public static extern int ShrI4(int val, int shift);
		/// <summary>
		/// ShrU4 takes and returns int like ShrI4, so its operand is not retyped as unsigned on the
		/// managed side.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ShrU4")] public static extern int ShrU4(int val, int shift);

		/// <summary>
		/// The long stubs mirror the int block and add And, Or and Xor, which have no int
		/// counterparts in this class.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="NegI8")] public static extern long NegI8(long val);
		[DllImport("xnethost.axe", EntryPoint="NotI8")] public static extern long NotI8(long val);

		[DllImport("xnethost.axe", EntryPoint="CeqI8")] public static extern bool CeqI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CneI8")] public static extern bool CneI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CgtI8")] public static extern bool CgtI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CgeI8")] public static extern bool CgeI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CltI8")] public static extern bool CltI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CleI8")] public static extern bool CleI8(long val1, long val2);
		/// <summary>
		/// The U8 comparisons again take signed long, just as the U4 ones take int.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CgtU8")] public static extern bool CgtU8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CgeU8")] public static extern bool CgeU8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CltU8")] public static extern bool CltU8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="CleU8")] public static extern bool CleU8(long val1, long val2);

		[DllImport("xnethost.axe", EntryPoint="AddI8")] public static extern long AddI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="SubI8")] public static extern long SubI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="MulI8")] public static extern long MulI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="DivI8")] public static extern long DivI8(long val1, long val2);
		/// <summary>
		/// DivU8 and RemU8 take and return ulong, matching how DivU4 and RemU4 use uint.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DivU8")] public static extern ulong DivU8(ulong val1, ulong val2);
		[DllImport("xnethost.axe", EntryPoint="RemI8")] public static extern long RemI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="RemU8")] public static extern ulong RemU8(ulong val1, ulong val2);
		[DllImport("xnethost.axe", EntryPoint="ShlI8")] public static extern long ShlI8(long val, int shift);
		[DllImport("xnethost.axe", EntryPoint="ShrI8")] public static extern long ShrI8(long val, int shift);
		[DllImport("xnethost.axe", EntryPoint="ShrU8")] public static extern long ShrU8(long val, int shift);
		[DllImport("xnethost.axe", EntryPoint="AndI8")] public static extern long AndI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="OrI8")] public static extern long OrI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="XorI8")] public static extern long XorI8(long val1, long val2);

		/// <summary>
		/// Float comparisons return the same 4-byte BOOL as the integer ones; the float and double
		/// blocks have no unsigned or checked variants.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CeqR4")] public static extern bool CeqR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="CneR4")] public static extern bool CneR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="CgtR4")] public static extern bool CgtR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="CgeR4")] public static extern bool CgeR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="CltR4")] public static extern bool CltR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="CleR4")] public static extern bool CleR4(float val1, float val2);

		[DllImport("xnethost.axe", EntryPoint="AddR4")] public static extern float AddR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="SubR4")] public static extern float SubR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="MulR4")] public static extern float MulR4(float val1, float val2);
		[DllImport("xnethost.axe", EntryPoint="DivR4")] public static extern float DivR4(float val1, float val2);
		/// <summary>
		/// Float has a remainder stub but no negation or bitwise stub.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="RemR4")] public static extern float RemR4(float val1, float val2);
		/// <summary>
		/// Only int-to-float and float-to-int conversions are declared for float, and ConvR4ToR8
		/// below is the only float-to-double one; no long or double-to-float conversion appears.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToR4")] public static extern float ConvI4ToR4(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvR4ToI4")] public static extern int ConvR4ToI4(float val);

		/// <summary>
		/// The double block repeats the float block's six comparisons and five arithmetic stubs
		/// with double operands.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="CeqR8")] public static extern bool CeqR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="CneR8")] public static extern bool CneR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="CgtR8")] public static extern bool CgtR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="CgeR8")] public static extern bool CgeR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="CltR8")] public static extern bool CltR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="CleR8")] public static extern bool CleR8(double val1, double val2);

		[DllImport("xnethost.axe", EntryPoint="AddR8")] public static extern double AddR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="SubR8")] public static extern double SubR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="MulR8")] public static extern double MulR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="DivR8")] public static extern double DivR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="RemR8")] public static extern double RemR8(double val1, double val2);
		[DllImport("xnethost.axe", EntryPoint="ConvR4ToR8")] public static extern double ConvR4ToR8(float val);

		/// <summary>
		/// Takes nothing, unlike Throw, which receives the exception object.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="Rethrow")] public static extern void Rethrow();

		/// <summary>
		/// The target method is passed as an int, while the other method tokens in this class are
		/// ushort.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DelegateCtor")] public static extern void DelegateCtor(object d, object instance, int method);
		/// <summary>
		/// Only the delegate is passed, so any invocation arguments are not in this signature, and
		/// the result comes back as object.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DelegateInvoke")] public static extern object DelegateInvoke(object d);
		/// <summary>
		/// The AsyncCallback is marshaled as a native function pointer, which the garbage collector
		/// does not track, so the caller must keep the delegate reachable for as long as native
		/// code may call it.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DelegateBeginInvoke")] public static extern IAsyncResult DelegateBeginInvoke(object d, AsyncCallback callback, object instance);
		/// <summary>
		/// Takes an IAsyncResult, the type DelegateBeginInvoke returns, and returns void, so no
		/// delegate result comes back through it.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="DelegateEndInvoke")] public static extern void DelegateEndInvoke(object d, IAsyncResult result);

		/// <summary>
		/// Each conversion states its source and target in the managed types, e.g. ConvI8ToI4 takes
		/// long and returns int; no managed range check runs first, so whatever happens to bits
		/// that do not fit is decided natively.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ConvU4ToI4")] public static extern int ConvU4ToI4(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvI8ToI4")] public static extern int ConvI8ToI4(long val);
		[DllImport("xnethost.axe", EntryPoint="ConvU8ToI4")] public static extern int ConvU8ToI4(ulong val);
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToU4")] public static extern uint ConvI4ToU4(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvI8ToU4")] public static extern uint ConvI8ToU4(long val);
		[DllImport("xnethost.axe", EntryPoint="ConvU8ToU4")] public static extern uint ConvU8ToU4(ulong val);
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToI8")] public static extern long ConvI4ToI8(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvU4ToI8")] public static extern long ConvU4ToI8(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvU8ToI8")] public static extern long ConvU8ToI8(ulong val);
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToU8")] public static extern ulong ConvI4ToU8(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvU4ToU8")] public static extern ulong ConvU4ToU8(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvI8ToU8")] public static extern ulong ConvI8ToU8(long val);

		/// <summary>
		/// Unchecked narrowing is declared only from int to the signed small types and from uint to
		/// the unsigned ones.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToI2")] public static extern short ConvI4ToI2(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvI4ToI1")] public static extern sbyte ConvI4ToI1(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvU4ToU2")] public static extern ushort ConvU4ToU2(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvU4ToU1")] public static extern byte ConvU4ToU1(uint val);

		/// <summary>
		/// The Ovf arithmetic keeps the exact signatures of the plain stubs, with unsigned forms
		/// typed uint and ulong, so nothing in the managed declaration marks an operation as
		/// checked.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="AddOvfI4")] public static extern int AddOvfI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="AddOvfU4")] public static extern uint AddOvfU4(uint val1, uint val2);
		[DllImport("xnethost.axe", EntryPoint="AddOvfI8")] public static extern long AddOvfI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="AddOvfU8")] public static extern ulong AddOvfU8(ulong val1, ulong val2);

		[DllImport("xnethost.axe", EntryPoint="SubOvfI4")] public static extern int SubOvfI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="SubOvfU4")] public static extern uint SubOvfU4(uint val1, uint val2);
		[DllImport("xnethost.axe", EntryPoint="SubOvfI8")] public static extern long SubOvfI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="SubOvfU8")] public static extern ulong SubOvfU8(ulong val1, ulong val2);

		[DllImport("xnethost.axe", EntryPoint="MulOvfI4")] public static extern int MulOvfI4(int val1, int val2);
		[DllImport("xnethost.axe", EntryPoint="MulOvfU4")] public static extern uint MulOvfU4(uint val1, uint val2);
		[DllImport("xnethost.axe", EntryPoint="MulOvfI8")] public static extern long MulOvfI8(long val1, long val2);
		[DllImport("xnethost.axe", EntryPoint="MulOvfU8")] public static extern ulong MulOvfU8(ulong val1, ulong val2);

		/// <summary>
		/// Checked narrowing goes from both int and uint into each of the four small types, giving
		/// eight stubs.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI4ToI1")] public static extern sbyte ConvOvfI4ToI1(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI4ToU1")] public static extern byte ConvOvfI4ToU1(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI4ToI2")] public static extern short ConvOvfI4ToI2(int val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI4ToU2")] public static extern ushort ConvOvfI4ToU2(int val);

		[DllImport("xnethost.axe", EntryPoint="ConvOvfU4ToI1")] public static extern sbyte ConvOvfU4ToI1(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfU4ToU1")] public static extern byte ConvOvfU4ToU1(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfU4ToI2")] public static extern short ConvOvfU4ToI2(uint val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfU4ToU2")] public static extern ushort ConvOvfU4ToU2(uint val);

		/// <summary>
		/// Only these four checked conversions between 32 and 64 bits are declared, against twelve
		/// unchecked ConvXToY stubs above.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI8ToI4")] public static extern int ConvOvfI8ToI4(long val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfU8ToU4")] public static extern uint ConvOvfU8ToU4(ulong val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfU8ToI8")] public static extern long ConvOvfU8ToI8(ulong val);
		[DllImport("xnethost.axe", EntryPoint="ConvOvfI8ToU8")] public static extern ulong ConvOvfI8ToU8(long val);

		/// <summary>
		/// Construct gets the element type and rank as ushorts but no lengths, and Get and Set
		/// receive only the rank, so indexes, the array and any stored value are not in these
		/// signatures.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="MdArrayConstruct")] public static extern Array MdArrayConstruct(ushort type, ushort rank);
		[DllImport("xnethost.axe", EntryPoint="MdArrayGet")] public static extern object MdArrayGet(ushort rank);
		[DllImport("xnethost.axe", EntryPoint="MdArraySet")] public static extern void MdArraySet(ushort rank);

		/// <summary>
		/// The size is a ushort, so at most 65535 bytes can be named in one call.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="InitObject")] public static extern void InitObject(IntPtr address, ushort size);

		/// <summary>
		/// Field loads address an object plus an int offset; each width has a signed and an
		/// unsigned stub that differ only in the managed return type.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadFieldI1")] public static extern sbyte LoadFieldI1(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldI2")] public static extern short LoadFieldI2(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldI4")] public static extern int LoadFieldI4(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldI8")] public static extern long LoadFieldI8(object obj, int offset);

		[DllImport("xnethost.axe", EntryPoint="LoadFieldU1")] public static extern byte LoadFieldU1(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldU2")] public static extern ushort LoadFieldU2(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldU4")] public static extern uint LoadFieldU4(object obj, int offset);
		[DllImport("xnethost.axe", EntryPoint="LoadFieldU8")] public static extern ulong LoadFieldU8(object obj, int offset);

		/// <summary>
		/// Takes a size instead of returning a value, so the copied struct does not come back
		/// through this signature.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadFieldValueType")] public static extern void LoadFieldValueType(object obj, int offset, int size);

		/// <summary>
		/// Store stubs place the value before the offset, the reverse of the load stubs'
		/// object-then-offset order, so positional arguments must follow this order.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="StoreFieldI1")] public static extern void StoreFieldI1(object obj, sbyte val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldI2")] public static extern void StoreFieldI2(object obj, short val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldI4")] public static extern void StoreFieldI4(object obj, int val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldI8")] public static extern void StoreFieldI8(object obj, long val, int offset);

		[DllImport("xnethost.axe", EntryPoint="StoreFieldU1")] public static extern void StoreFieldU1(object obj, byte val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldU2")] public static extern void StoreFieldU2(object obj, ushort val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldU4")] public static extern void StoreFieldU4(object obj, uint val, int offset);
		[DllImport("xnethost.axe", EntryPoint="StoreFieldU8")] public static extern void StoreFieldU8(object obj, ulong val, int offset);

		/// <summary>
		/// Indirect loads take only an IntPtr address, which is pointer-sized on each platform, and
		/// cover the same eight widths as the field loads; no indirect store stubs are declared.
		/// </summary>
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectI1")] public static extern sbyte LoadIndirectI1(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectI2")] public static extern short LoadIndirectI2(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectI4")] public static extern int LoadIndirectI4(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectI8")] public static extern long LoadIndirectI8(IntPtr address);

		[DllImport("xnethost.axe", EntryPoint="LoadIndirectU1")] public static extern byte LoadIndirectU1(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectU2")] public static extern ushort LoadIndirectU2(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectU4")] public static extern uint LoadIndirectU4(IntPtr address);
		[DllImport("xnethost.axe", EntryPoint="LoadIndirectU8")] public static extern ulong LoadIndirectU8(IntPtr address);
	}
}
