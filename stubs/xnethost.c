/*
 * A plain stand-in for xnethost.axe, the device's native runtime, which exists only on the device.
 * It lets LxRuntime's calls run on the PC: the README's build and test command compiles it with gcc
 * into a shared library named xnethost.axe beside Lormerio.dll. Each entry point computes its
 * answer from its arguments with the meaning of the CIL instruction it is named after; each
 * conversion that isn't Ovf is C's cast between the named types, as C#'s unchecked cast is. A
 * division by zero stops the process here, and so does an Ovf operation whose result does not fit
 * its type (abort), where the device raises DivideByZeroException or OverflowException inside the
 * CLR, which a native library can't.
 *
 * Left out:
 * - the operations on the device's frames, evaluation stack and exceptions (TryEnter, TryExit,
 *   Throw, Rethrow, EndFinally, InitLocalVariables, ReturnValue, ConstructValue, MdArraySet);
 * - every entry point that takes or answers object, Array, Exception or IAsyncResult: on Linux the
 *   CLR refuses to marshal those (MarshalDirectiveException).
 */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

/* bool crosses as a 4-byte int. */
typedef int32_t BOOL;

#define UNARY(name, type, expr) type name(type val) { return expr; }
#define BINARY(name, type, op) type name(type val1, type val2) { return val1 op val2; }
#define COMPARE(name, type, op) BOOL name(type val1, type val2) { return val1 op val2; }
#define SHIFT(name, type, expr) type name(type val, int32_t shift) { return expr; }
#define CONV(name, from, to) to name(from val) { return (to)val; }
#define OVF(name, type, check) type name(type val1, type val2) { type result; if (check(val1, val2, &result)) abort(); return result; }
/* Adding 0 with a result of the target type checks that the value fits it. */
#define CONV_OVF(name, from, to) to name(from val) { to result; if (__builtin_add_overflow(val, 0, &result)) abort(); return result; }
#define LOAD(name, type) type name(const void *address) { return *(const type *)address; }

#define INTEGER(size, type, utype) \
	UNARY(NegI##size, type, (type)(0 - (utype)val)) \
	UNARY(NotI##size, type, ~val) \
	COMPARE(CeqI##size, type, ==) \
	COMPARE(CneI##size, type, !=) \
	COMPARE(CgtI##size, type, >) \
	COMPARE(CgeI##size, type, >=) \
	COMPARE(CltI##size, type, <) \
	COMPARE(CleI##size, type, <=) \
	BOOL CgtU##size(type val1, type val2) { return (utype)val1 > (utype)val2; } \
	BOOL CgeU##size(type val1, type val2) { return (utype)val1 >= (utype)val2; } \
	BOOL CltU##size(type val1, type val2) { return (utype)val1 < (utype)val2; } \
	BOOL CleU##size(type val1, type val2) { return (utype)val1 <= (utype)val2; } \
	type AddI##size(type val1, type val2) { return (type)((utype)val1 + (utype)val2); } \
	type SubI##size(type val1, type val2) { return (type)((utype)val1 - (utype)val2); } \
	type MulI##size(type val1, type val2) { return (type)((utype)val1 * (utype)val2); } \
	OVF(AddOvfI##size, type, __builtin_add_overflow) \
	OVF(AddOvfU##size, utype, __builtin_add_overflow) \
	OVF(SubOvfI##size, type, __builtin_sub_overflow) \
	OVF(SubOvfU##size, utype, __builtin_sub_overflow) \
	OVF(MulOvfI##size, type, __builtin_mul_overflow) \
	OVF(MulOvfU##size, utype, __builtin_mul_overflow) \
	BINARY(DivI##size, type, /) \
	BINARY(DivU##size, utype, /) \
	BINARY(RemI##size, type, %) \
	BINARY(RemU##size, utype, %) \
	SHIFT(ShlI##size, type, (type)((utype)val << shift)) \
	SHIFT(ShrI##size, type, val >> shift) \
	SHIFT(ShrU##size, type, (type)((utype)val >> shift))

#define REAL(size, type, rem) \
	COMPARE(CeqR##size, type, ==) \
	COMPARE(CneR##size, type, !=) \
	COMPARE(CgtR##size, type, >) \
	COMPARE(CgeR##size, type, >=) \
	COMPARE(CltR##size, type, <) \
	COMPARE(CleR##size, type, <=) \
	BINARY(AddR##size, type, +) \
	BINARY(SubR##size, type, -) \
	BINARY(MulR##size, type, *) \
	BINARY(DivR##size, type, /) \
	type RemR##size(type val1, type val2) { return rem(val1, val2); }

INTEGER(4, int32_t, uint32_t)
INTEGER(8, int64_t, uint64_t)
BINARY(AndI8, int64_t, &)
BINARY(OrI8, int64_t, |)
BINARY(XorI8, int64_t, ^)
REAL(4, float, fmodf)
REAL(8, double, fmod)

CONV(ConvI4ToR4, int32_t, float)
CONV(ConvR4ToI4, float, int32_t)
CONV(ConvR4ToR8, float, double)
CONV(ConvU4ToI4, uint32_t, int32_t)
CONV(ConvI8ToI4, int64_t, int32_t)
CONV(ConvU8ToI4, uint64_t, int32_t)
CONV(ConvI4ToU4, int32_t, uint32_t)
CONV(ConvI8ToU4, int64_t, uint32_t)
CONV(ConvU8ToU4, uint64_t, uint32_t)
CONV(ConvI4ToI8, int32_t, int64_t)
CONV(ConvU4ToI8, uint32_t, int64_t)
CONV(ConvU8ToI8, uint64_t, int64_t)
CONV(ConvI4ToU8, int32_t, uint64_t)
CONV(ConvU4ToU8, uint32_t, uint64_t)
CONV(ConvI8ToU8, int64_t, uint64_t)
CONV(ConvI4ToI2, int32_t, int16_t)
CONV(ConvI4ToI1, int32_t, int8_t)
CONV(ConvU4ToU2, uint32_t, uint16_t)
CONV(ConvU4ToU1, uint32_t, uint8_t)
CONV_OVF(ConvOvfI4ToI1, int32_t, int8_t)
CONV_OVF(ConvOvfI4ToU1, int32_t, uint8_t)
CONV_OVF(ConvOvfI4ToI2, int32_t, int16_t)
CONV_OVF(ConvOvfI4ToU2, int32_t, uint16_t)
CONV_OVF(ConvOvfU4ToI1, uint32_t, int8_t)
CONV_OVF(ConvOvfU4ToU1, uint32_t, uint8_t)
CONV_OVF(ConvOvfU4ToI2, uint32_t, int16_t)
CONV_OVF(ConvOvfU4ToU2, uint32_t, uint16_t)
CONV_OVF(ConvOvfI8ToI4, int64_t, int32_t)
CONV_OVF(ConvOvfU8ToU4, uint64_t, uint32_t)
CONV_OVF(ConvOvfU8ToI8, uint64_t, int64_t)
CONV_OVF(ConvOvfI8ToU8, int64_t, uint64_t)

/* A malloc'd copy, which the CLR's marshaller frees. */
char *LoadString(const char *src) { return strdup(src); }

void InitObject(void *address, uint16_t size) { memset(address, 0, size); }

LOAD(LoadIndirectI1, int8_t)
LOAD(LoadIndirectI2, int16_t)
LOAD(LoadIndirectI4, int32_t)
LOAD(LoadIndirectI8, int64_t)
LOAD(LoadIndirectU1, uint8_t)
LOAD(LoadIndirectU2, uint16_t)
LOAD(LoadIndirectU4, uint32_t)
LOAD(LoadIndirectU8, uint64_t)
