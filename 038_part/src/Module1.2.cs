/*
 * Static helpers that work on raw object pointers at fixed byte offsets. They cover credential and
 * manager setup for a keyset service object, list and hash-table upkeep, CArchive reads and
 * writes, a buffer that is inline when small and on the heap when large, and cursor-style walks
 * over object lists held by configuration, queue, file-description and item-type objects. The
 * object pointer always comes first, and all state lives in the memory it points to, so every
 * offset must match the layout used elsewhere in the program. Pointers are stored as 32-bit ints.
 * The list walkers share one protocol: the caller holds a position that starts at 0 and is set to
 * -1 once the list is used up.
 */
using ATL;

internal partial class Module1
{
	internal static unsafe int ggn(CKeysetServices* f, char* szUsername, char* szPassword, long lInstitution, char* szDomain, char* szServer)
	{
		// ggm runs first on every call. Only the ghl result and the checks below decide the return
		// value.
		int hr = ggm(f);
		// If any of the three manager pointers at offsets 104, 100 and 96 is zero, all three are
		// fetched again together. Otherwise ggx and ghx run on the managers already held.
		if (*(int*)((byte*)f + 104) == 0 || *(int*)((byte*)f + 100) == 0 || *(int*)((byte*)f + 96) == 0)
		{
			hr = GetConfigurationManager((CConfigurationManager**)((byte*)f + 104));
			*(int*)((byte*)f + 100) = GetCommunicationManager();
			*(int*)((byte*)f + 96) = GetBatchManager();
		}
		else
		{
			ggx(f);
			hr = ghx(f);
		}
		hr = ghl(f);
		// Credentials are stored only when ghl succeeds and both the username and the server are
		// non-empty. Password and domain may be empty strings.
		if (hr >= 0 && wcslen(szUsername) != 0 && wcslen(szServer) != 0)
		{
			iyz((dl*)((byte*)f + 48), szUsername);
			iyz((dl*)((byte*)f + 52), szPassword);
			*(long*)((byte*)f + 56) = lInstitution;
			iyz((dl*)((byte*)f + 64), szDomain);
			iyz((dl*)((byte*)f + 68), szServer);
		}
		else
		{
			// An empty username or server returns this failure code even when ghl succeeded, and
			// the stored credentials stay as they were.
			hr = -2147467259;
		}
		return hr;
	}

	internal static unsafe void ggo(CKeysetServices* f)
	{
		// A nonzero flag at offset 84 selects ghb, which deletes the file named by ghm before
		// calling ghx. Otherwise only ghx runs. gid follows in both cases.
		if (*(int*)((byte*)f + 84) != 0)
		{
			ghb(f);
		}
		else
		{
			ghx(f);
		}
		gid(f);
	}

	internal static unsafe void ggr(nw* f)
	{
		ggv((aam*)f);
	}

	internal static unsafe void ggv(aam* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe int ggx(CKeysetServices* f)
	{
		int result = -2147467259;
		// ghk runs only when the pointer at 100 and the flag at 76 are both set. Clearing 76
		// afterwards keeps a repeat call from running ghk again. The initial negative code is
		// returned whether or not ghk ran.
		if (*(int*)((byte*)f + 100) != 0 && *(int*)((byte*)f + 76) != 0)
		{
			ghk(f);
			*(int*)((byte*)f + 76) = 0;
		}
		return result;
	}

	internal static unsafe int ggy(CKeysetServices* f)
	{
		int result = 0;
		ghk(f);
		// The string jbs returns for resource id 396 goes to SendMessageTimeoutW after ghk, and 0
		// is returned either way.
		SendMessageTimeoutW(jbs(GetResourceManager(), 396u));
		return result;
	}

	internal static unsafe int ggz(CKeysetServices* f)
	{
		int result = ghl(f);
		return result;
	}

	internal static unsafe int ghb(CKeysetServices* f)
	{
		// _wremove deletes the file whose path ghm gives, and its result is not checked, so ghx
		// still runs when no such file exists.
		_wremove(ghm(f));
		int result = ghx(f);
		return result;
	}

	internal static unsafe int ghc(CKeysetServices* f)
	{
		int result;
		// Returns 1 when the count that gka reads from the table at offset 108 is nonzero,
		// otherwise 0.
		if (gka((ng*)((byte*)f + 108)) != 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void ght(CPrimaryMap* f)
	{
		gjx((nf*)f);
	}

	internal static unsafe void gib(CKeysetServices* f, char* szUsername, char* szPassword, long lInstitution, char* szDomain, int nMode, IScheduleItem.UPLOADFLAGS flags, long* plKeysetList, int lKeysetEntries)
	{
		*(int*)f = nMode;
		// Fills the upload request fields: the mode at 0, the strings at 4, 8 and 24 through iyz,
		// the institution at 16, and the flags at 28.
		iyz((dl*)((byte*)f + 4), szUsername);
		iyz((dl*)((byte*)f + 8), szPassword);
		*(long*)((byte*)f + 16) = lInstitution;
		iyz((dl*)((byte*)f + 24), szDomain);
		*(int*)((byte*)f + 28) = (int)flags;
		*(int*)((byte*)f + 36) = (int)plKeysetList;
		*(int*)((byte*)f + 40) = lKeysetEntries;
	}

	internal static unsafe CRuntimeClass* gig()
	{
		CRuntimeClass* result = jdb();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CPrimaryMap** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gih());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe CRuntimeClass* gin()
	{
		CRuntimeClass* result = jdb();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CKeysetMap** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gio());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe AFX_MSGMAP* giu(CImportAutofillSetDlg* f)
	{
		AFX_MSGMAP* result = giv();
		return result;
	}

	internal static unsafe void giw(CImportAutofillSetDlg* f, CDataExchange* pDX)
	{
		gev((CWnd*)f, pDX);
		// gev runs first, then each control id is bound to its member. DDV_MaxChars limits the
		// strings at 308 and 312 to one character, and it must follow its own DDX_Text call, as
		// MFC requires.
		DDX_Control(pDX, 1259, (CWnd*)((byte*)f + 176));
		DDX_Text(pDX, 1262, (dl*)((byte*)f + 304));
		DDX_Text(pDX, 1260, (dl*)((byte*)f + 308));
		DDV_MaxChars(pDX, (dl*)((byte*)f + 308), 1);
		DDX_Text(pDX, 1261, (dl*)((byte*)f + 312));
		DDV_MaxChars(pDX, (dl*)((byte*)f + 312), 1);
		// The checkbox state is exchanged as an int at offset 316.
		DDX_Check(pDX, 1264, (int*)((byte*)f + 316));
	}

	internal static unsafe CDatasetFileImporter* gjc(CDatasetFileImporter* f, CConfigurationManager* pConfig)
	{
		*(int*)f = (int)pConfig;
		return f;
	}

	internal static unsafe __POSITION* gjh(nw* f, CKeysetDataInstance* newElement)
	{
		// gjh and gji pass the same element to two different list calls, jdn and jdm. The returned
		// position comes from whichever one is used.
		__POSITION* result = jdn((CObList*)f, (CObject*)newElement);
		return result;
	}

	internal static unsafe __POSITION* gji(nw* f, CKeysetDataInstance* newElement)
	{
		__POSITION* result = jdm((CObList*)f, (CObject*)newElement);
		return result;
	}

	internal static unsafe CKeysetDataInstance** gjk(aam* f)
	{
		CKeysetDataInstance** result = (CKeysetDataInstance**)gei((CObList*)f);
		return result;
	}

	internal static unsafe CArchive* gjp(CArchive* f, dl* str)
	{
		// The length is written with the Unicode flag set, then the characters are written as
		// len*2 bytes. For example, "abc" writes a length of 3 followed by 6 bytes.
		AfxWriteStringLength(f, (uint)ize((jr*)str), 1);
		jbp(f, (void*)izi((jr*)str), (uint)(ize((jr*)str) * 2));
		CArchive* result = f;
		return result;
	}

	internal static unsafe void gjs(nf* f, char* key, nw** newValue)
	{
		*(int*)gle(f, key) = *(int*)newValue;
	}

	internal static unsafe __POSITION* gjv(nf* f)
	{
		int position;
		// Gives position 0 for an empty table and -1 when the count at offset 12 is nonzero, so
		// callers can test for empty before they begin.
		if (*(int*)((byte*)f + 12) == 0)
		{
			position = 0;
		}
		else
		{
			position = -1;
		}
		__POSITION* result = (__POSITION*)position;
		return result;
	}

	internal static unsafe int gka(ng* f)
	{
		int result = *(int*)((byte*)f + 12);
		return result;
	}

	internal static unsafe void gkc(ng* f, long* key, CPrimaryMap** newValue)
	{
		*(int*)glh(f, key) = *(int*)newValue;
	}

	internal static unsafe int gkd(ng* f, long* key)
	{
		int result = 0;
		// With no bucket array at offset 4, nothing has been stored, so the method returns 0
		// without hashing the key.
		if (*(int*)((byte*)f + 4) != 0)
		{
			uint hash = gas(key);
			// The bucket index is hash % bucket count (the count is at offset 8), and each slot is
			// a 4-byte pointer. For example, hash 37 with 17 buckets gives bucket 3, at array +
			// 12.
			ng.CAssoc** ptr = (ng.CAssoc**)(*(int*)((byte*)f + 4) + (int)(hash % (uint)(*(int*)((byte*)f + 8)) * 4u));
			ng.CAssoc* assoc = (ng.CAssoc*)(*(int*)ptr);
			while (assoc != null)
			{
				// The stored hash at +20 is compared first, so gat only compares keys whose hashes
				// match.
				if (*(int*)((byte*)assoc + 20) == (int)hash && gat((long*)assoc, key) != 0)
				{
					*(int*)ptr = *(int*)((byte*)assoc + 16);
					gli(f, assoc);
					result = 1;
					break;
				}
				ptr = (ng.CAssoc**)((byte*)assoc + 16);
				assoc = (ng.CAssoc*)(*(int*)((byte*)assoc + 16));
			}
		}
		return result;
	}

	internal static unsafe __POSITION* gkf(ng* f)
	{
		int position;
		if (*(int*)((byte*)f + 12) == 0)
		{
			position = 0;
		}
		else
		{
			position = -1;
		}
		__POSITION* result = (__POSITION*)position;
		return result;
	}

	internal static unsafe void gkn(nf.CAssoc* f)
	{
		gkp((nf.CPair*)f);
	}

	internal static unsafe void gkp(nf.CPair* f)
	{
		iza((dl*)f);
	}

	internal static unsafe char* gkq(nm* f)
	{
		char* result = (char*)(*(int*)f);
		return result;
	}

	internal static unsafe void gkr(nm* f)
	{
		// gkr and gku release memory only when the pointer differs from the inline buffer at
		// offset 4. A buffer of 128 bytes or fewer never went to the heap.
		if (!(*(int*)f == (int)((byte*)f + 4)))
		{
			gkw(f);
		}
	}

	internal static unsafe nm* gks(nm* f, uint nElements)
	{
		*(int*)f = 0;
		gkx(f, nElements);
		return f;
	}

	internal static unsafe sbyte* gkt(nl* f)
	{
		sbyte* result = (sbyte*)(*(int*)f);
		return result;
	}

	internal static unsafe void gku(nl* f)
	{
		if (!(*(int*)f == (int)((byte*)f + 4)))
		{
			gky(f);
		}
	}

	internal static unsafe nl* gkv(nl* f, uint nElements)
	{
		*(int*)f = 0;
		gkz(f, nElements);
		return f;
	}

	internal static unsafe void gkw(nm* f)
	{
		ehd(*(int*)f);
	}

	internal static unsafe char* gkx(nm* f, uint nElements)
	{
		// The byte count comes from gkj, given the element count and an element size of 2 here and
		// 1 in gkz.
		char* result = gla(f, gkj(nElements, 2u));
		return result;
	}

	internal static unsafe void gky(nl* f)
	{
		ehd(*(int*)f);
	}

	internal static unsafe sbyte* gkz(nl* f, uint nElements)
	{
		sbyte* result = glb(f, gkj(nElements, 1u));
		return result;
	}

	internal static unsafe char* gla(nm* f, uint nBytes)
	{
		// More than 128 bytes goes to the heap through glc. Anything smaller uses the inline
		// storage that starts at offset 4, so the object must have at least 128 bytes of room
		// there.
		if (nBytes > 128)
		{
			glc(f, nBytes);
		}
		else
		{
			*(int*)f = (int)((byte*)f + 4);
		}
		char* result = (char*)(*(int*)f);
		return result;
	}

	internal static unsafe sbyte* glb(nl* f, uint nBytes)
	{
		if (nBytes > 128)
		{
			gld(f, nBytes);
		}
		else
		{
			*(int*)f = (int)((byte*)f + 4);
		}
		sbyte* result = (sbyte*)(*(int*)f);
		return result;
	}

	internal static unsafe void glc(nm* f, uint nBytes)
	{
		char* ptr = (char*)gbx(nBytes);
		// If gbx returns null, eie is raised with a fixed error code and the pointer field is not
		// written.
		if (ptr == null)
		{
			eie(-2147024882);
		}
		*(int*)f = (int)ptr;
	}

	internal static unsafe void gld(nl* f, uint nBytes)
	{
		sbyte* ptr = (sbyte*)gbx(nBytes);
		if (ptr == null)
		{
			eie(-2147024882);
		}
		*(int*)f = (int)ptr;
	}

	internal static unsafe void glf(nf* f, nf.CAssoc* A_0)
	{
		// gkn releases the string key first. The entry is then pushed onto the chain headed at
		// offset 16, linked through its +8 field, and the count at 12 goes down by one.
		gkn(A_0);
		*(int*)((byte*)A_0 + 8) = *(int*)((byte*)f + 16);
		*(int*)((byte*)f + 16) = (int)A_0;
		*(int*)((byte*)f + 12) = *(int*)((byte*)f + 12) - 1;
		// When the count reaches zero, gju runs.
		if (*(int*)((byte*)f + 12) == 0)
		{
			gju(f);
		}
	}

	internal static unsafe void gli(ng* f, ng.CAssoc* A_0)
	{
		*(int*)((byte*)A_0 + 16) = *(int*)((byte*)f + 16);
		*(int*)((byte*)f + 16) = (int)A_0;
		*(int*)((byte*)f + 12) = *(int*)((byte*)f + 12) - 1;
		if (*(int*)((byte*)f + 12) == 0)
		{
			gke(f);
		}
	}

	internal static unsafe int glk(dl* pElement1, char** pElement2)
	{
		int valid;
		// A null on either side throws an MFC invalid-argument exception rather than returning a
		// result. Otherwise the result is 1 when ewr finds the strings equal.
		if (pElement1 != null && pElement2 != null)
		{
			valid = 1;
		}
		else
		{
			valid = 0;
		}
		if (valid == 0)
		{
			AfxThrowInvalidArgException();
		}
		int result = (ewr(pElement1, *pElement2) ? 1 : 0);
		return result;
	}

	internal static unsafe void gll(CArchive* ar, nw** pElements, int nCount)
	{
		int valid;
		// A null array is allowed only with a count of zero. Zero elements means neither loop body
		// runs.
		if (nCount != 0 && pElements == null)
		{
			valid = 0;
		}
		else
		{
			valid = 1;
		}
		if (valid == 0)
		{
			AfxThrowInvalidArgException();
		}
		// When elc reports nonzero, the array goes to jbp, the same call gjp uses to emit string
		// data. Otherwise it goes to ele.
		if (elc(ar) != 0)
		{
			uint remaining = (uint)nCount;
			nw** ptr = pElements;
			while (remaining > 0)
			{
				uint chunk;
				// Each chunk holds at most 536870911 elements. At 4 bytes each that is 2147483644
				// bytes, which fits in the uint size and stays positive in the int pointer
				// advance. For example, 600000000 elements go out as 536870911 and then 63129089.
				if (remaining < 536870911)
				{
					chunk = remaining;
				}
				else
				{
					chunk = 536870911u;
				}
				jbp(ar, (void*)ptr, chunk * 4u);
				remaining -= chunk;
				ptr = (nw**)((byte*)ptr + (int)(chunk * 4u));
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			nw** ptr = pElements;
			while (remaining > 0)
			{
				uint chunk;
				if (remaining < 536870911)
				{
					chunk = remaining;
				}
				else
				{
					chunk = 536870911u;
				}
				ele(ar, (void*)ptr, chunk * 4u);
				remaining -= chunk;
				ptr = (nw**)((byte*)ptr + (int)(chunk * 4u));
			}
		}
	}

	/// <summary>
	/// Same chunked transfer as gll, applied to an array of CPrimaryMap pointers.
	/// </summary>
	internal static unsafe void glm(CArchive* ar, CPrimaryMap** pElements, int nCount)
	{
		int valid;
		if (nCount != 0 && pElements == null)
		{
			valid = 0;
		}
		else
		{
			valid = 1;
		}
		if (valid == 0)
		{
			AfxThrowInvalidArgException();
		}
		if (elc(ar) != 0)
		{
			uint remaining = (uint)nCount;
			CPrimaryMap** ptr = pElements;
			while (remaining > 0)
			{
				uint chunk;
				if (remaining < 536870911)
				{
					chunk = remaining;
				}
				else
				{
					chunk = 536870911u;
				}
				jbp(ar, (void*)ptr, chunk * 4u);
				remaining -= chunk;
				ptr = (CPrimaryMap**)((byte*)ptr + (int)(chunk * 4u));
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CPrimaryMap** ptr = pElements;
			while (remaining > 0)
			{
				uint chunk;
				if (remaining < 536870911)
				{
					chunk = remaining;
				}
				else
				{
					chunk = 536870911u;
				}
				ele(ar, (void*)ptr, chunk * 4u);
				remaining -= chunk;
				ptr = (CPrimaryMap**)((byte*)ptr + (int)(chunk * 4u));
			}
		}
	}

	internal static unsafe bool ewr(dl* str1, char* psz2)
	{
		int equal;
		// Equality means izv returned exactly 0.
		if (izv(str1, psz2) == 0)
		{
			equal = 1;
		}
		else
		{
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}

	internal static unsafe void gln(nf* f, uint hashSize, int bAllocNow)
	{
		// Any existing bucket array is freed and cleared first, so calling this on a table that is
		// in use drops its buckets.
		if (*(int*)((byte*)f + 4) != 0)
		{
			jcf(*(int*)((byte*)f + 4));
			*(int*)((byte*)f + 4) = 0;
		}
		if (bAllocNow != 0)
		{
			// Above 1073741823 buckets, hashSize*4 would overflow uint, so the request becomes
			// uint.MaxValue. For example, 17 buckets ask for 68 bytes.
			uint size = (hashSize <= 1073741823) ? (hashSize * 4u) : uint.MaxValue;
			nf.CAssoc** ptr = (nf.CAssoc**)jbd(size);
			*(int*)((byte*)f + 4) = (int)ptr;
			int allocated;
			if (*(int*)((byte*)f + 4) != 0)
			{
				allocated = 1;
			}
			else
			{
				allocated = 0;
			}
			if (allocated == 0)
			{
				// A failed allocation throws. On success, every bucket starts zeroed, meaning
				// empty.
				AfxThrowInvalidArgException();
			}
			memset((void*)(*(int*)((byte*)f + 4)), 0, hashSize * 4u);
		}
		*(int*)((byte*)f + 8) = (int)hashSize;
	}

	/// <summary>
	/// Same bucket setup as gln, for the table type that gkd searches. When bAllocNow is 0 the
	/// array stays null and only the size is recorded.
	/// </summary>
	internal static unsafe void glp(ng* f, uint hashSize, int bAllocNow)
	{
		if (*(int*)((byte*)f + 4) != 0)
		{
			jcf(*(int*)((byte*)f + 4));
			*(int*)((byte*)f + 4) = 0;
		}
		if (bAllocNow != 0)
		{
			uint size = (hashSize <= 1073741823) ? (hashSize * 4u) : uint.MaxValue;
			ng.CAssoc** ptr = (ng.CAssoc**)jbd(size);
			*(int*)((byte*)f + 4) = (int)ptr;
			int allocated;
			if (*(int*)((byte*)f + 4) != 0)
			{
				allocated = 1;
			}
			else
			{
				allocated = 0;
			}
			if (allocated == 0)
			{
				AfxThrowInvalidArgException();
			}
			memset((void*)(*(int*)((byte*)f + 4)), 0, hashSize * 4u);
		}
		*(int*)((byte*)f + 8) = (int)hashSize;
	}

	internal static unsafe ng.CAssoc* glr(ng.CAssoc* f, long* key)
	{
		glt((ng.CPair*)f, key);
		return f;
	}

	internal static unsafe nf.CAssoc* gls(nf.CAssoc* f, char* key)
	{
		glu((nf.CPair*)f, key);
		return f;
	}

	internal static unsafe ng.CPair* glt(ng.CPair* f, long* keyval)
	{
		*(long*)f = *keyval;
		return f;
	}

	internal static unsafe nf.CPair* glu(nf.CPair* f, char* keyval)
	{
		izb((dl*)f, keyval);
		return f;
	}

	/// <summary>
	/// Placement new: no memory is allocated and _Where is returned unchanged. The matching delete
	/// does nothing.
	/// </summary>
	internal static unsafe void* @new(uint __unnamed000, void* _Where, k.__clr_placement_new_t __unnamed002)
	{
		void* result = _Where;
		return result;
	}

	internal static unsafe void delete(void* A_0, void* A_1, k.__clr_placement_new_t A_2)
	{
	}

	internal static unsafe int glv(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		int result;
		// A zero-length copy returns 0 before any pointer checks, even if the destination is null.
		if (_SourceSize == 0)
		{
			result = 0;
		}
		else
		{
			int hasDestination;
			if (_Destination != null)
			{
				hasDestination = 1;
			}
			else
			{
				hasDestination = 0;
			}
			// A null destination sets errno to 22, calls the invalid-parameter handler and returns
			// 22, leaving memory untouched.
			if (hasDestination == 0)
			{
				*_errno() = 22;
				_invalid_parameter_noinfo();
				result = 22;
			}
			else if (_Source == null || _DestinationSize < _SourceSize)
			{
				// When the source is null or the destination is too small, the whole destination
				// is zeroed before the error is reported. For example, copying 16 bytes into 8
				// zeroes all 8 and returns 34.
				memset(_Destination, 0, _DestinationSize);
				int hasSource;
				if (_Source != null)
				{
					hasSource = 1;
				}
				else
				{
					hasSource = 0;
				}
				if (hasSource == 0)
				{
					*_errno() = 22;
					_invalid_parameter_noinfo();
					result = 22;
				}
				else
				{
					int fits;
					if (_DestinationSize >= _SourceSize)
					{
						fits = 1;
					}
					else
					{
						fits = 0;
					}
					if (fits == 0)
					{
						*_errno() = 34;
						_invalid_parameter_noinfo();
						result = 34;
					}
					else
					{
						result = 22;
					}
				}
			}
			else
			{
				// The copy happens only when both pointers are set and the destination holds at
				// least _SourceSize bytes.
				memcpy(_Destination, _Source, _SourceSize);
				result = 0;
			}
		}
		return result;
	}

	internal static unsafe void gnz(CObArray* f)
	{
		jfm(f, 0, -1);
	}

	internal static unsafe CArchive* gej(CArchive* f, int i)
	{
		CArchive* result = jis(f, i);
		return result;
	}

	internal static unsafe CArchive* gej(CArchive* f, uint u)
	{
		CArchive* result = jis(f, (int)u);
		return result;
	}

	internal static unsafe CArchive* jir(CArchive* f, int* i)
	{
		CArchive* result = gek(f, i);
		return result;
	}

	internal static unsafe CArchive* gek(CArchive* f, uint* u)
	{
		CArchive* result = gek(f, (int*)u);
		return result;
	}

	internal static unsafe CArchive* goa(CArchive* ar, CObject* pOb)
	{
		jfl(ar, pOb);
		CArchive* result = ar;
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CObject** pOb)
	{
		*(int*)pOb = (int)jdg(ar, null);
		CArchive* result = ar;
		return result;
	}

	internal static unsafe int goj(CWinThread* f, uint message, uint wParam, int lParam)
	{
		// The thread id is read from offset 48, and the message goes to that thread's queue
		// through PostThreadMessageW.
		int result = PostThreadMessageW((uint)(*(int*)((byte*)f + 48)), message, wParam, lParam);
		return result;
	}

	internal static unsafe int gok(CDSCommandLine* f)
	{
		int result = *(int*)((byte*)f + 88);
		return result;
	}

	internal static unsafe int gol(CDSCommandLine* f)
	{
		int result = *(int*)((byte*)f + 92);
		return result;
	}

	internal static unsafe void goo(CScanUser* f, dl* szDatabaseID)
	{
		iyz((dl*)((byte*)f + 68), szDatabaseID);
	}

	internal static unsafe long gop(CScanUser* f)
	{
		long result = *(long*)((byte*)f + 80);
		return result;
	}

	internal static unsafe void goq(CScanUser* f, long lQueueID)
	{
		*(long*)((byte*)f + 80) = lQueueID;
	}

	internal static unsafe int gor(CKeywordGroupDefinition* f)
	{
		int result = 1;
		return result;
	}

	internal static unsafe long got(CKeywordGroupDefinition* f)
	{
		long result = *(long*)((byte*)f + 24);
		return result;
	}

	internal static unsafe CKeywordGroupDefinition.KEYGROUPTYPE gov(CKeywordGroupDefinition* f)
	{
		CKeywordGroupDefinition.KEYGROUPTYPE result = (CKeywordGroupDefinition.KEYGROUPTYPE)(*(int*)((byte*)f + 36));
		return result;
	}

	internal static unsafe int gpb(CProgressObList* f)
	{
		int isEmpty;
		if (*(int*)((byte*)f + 28) == 0)
		{
			isEmpty = 1;
		}
		else
		{
			isEmpty = 0;
		}
		int result = isEmpty;
		return result;
	}

	internal static unsafe void gpd(CProgressObList* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe void gpi(CConfigurationManager* f, int bSave)
	{
		*(int*)((byte*)f + 280) = bSave;
	}

	internal static unsafe void gpj(CConfigurationManager* f, int bState)
	{
		*(int*)((byte*)f + 212) = bState;
	}

	internal static unsafe void gpk(CConfigurationManager* f, int bSilent)
	{
		*(int*)((byte*)f + 220) = bSilent;
	}

	internal static unsafe int gpl(CConfigurationManager* f)
	{
		int result = *(int*)((byte*)f + 220);
		return result;
	}

	internal static int gpm()
	{
		int result = diy;
		return result;
	}

	internal static unsafe long gpn(CConfigurationManager* f)
	{
		long result = *(long*)((byte*)f + 256);
		return result;
	}

	internal static unsafe void gpp(CConfigurationManager* f, dl* szPersistFile)
	{
		iyz((dl*)((byte*)f + 152), szPersistFile);
	}

	internal static unsafe CRuntimeClass* gpv()
	{
		CRuntimeClass* result = jcw();
		return result;
	}

	internal static unsafe void gqa(aew* f)
	{
		gqb((aex*)f);
	}

	internal static unsafe void gqb(aex* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe AFX_MSGMAP* gqd(CScanUserManager* f)
	{
		AFX_MSGMAP* result = gqe();
		return result;
	}

	internal static unsafe void gqf(CScanUserManager* f)
	{
		// Nothing happens unless the flag at offset 76 is set. When the user at offset 32 exists
		// and hfz accepts its +88 member, gso runs with the critical section at user+32 before
		// gqh.
		if (*(int*)((byte*)f + 76) != 0)
		{
			if (*(int*)((byte*)f + 32) != 0 && hfz(*(int*)((byte*)f + 32) + 88))
			{
				gso(hgb(*(int*)((byte*)f + 32) + 88), (CCriticalSection*)(*(int*)((byte*)f + 32) + 32));
			}
			gqh(f);
		}
	}

	internal static unsafe CConfigurationManager* gqk(CScanUserManager* f)
	{
		CConfigurationManager* result;
		if (*(int*)((byte*)f + 32) != 0)
		{
			// The configuration comes from the user's +88 member. Without a user at offset 32, the
			// result is null.
			result = hga(*(int*)((byte*)f + 32) + 88);
		}
		else
		{
			result = null;
		}
		return result;
	}

	internal static unsafe long gqq(CScanUserManager* f)
	{
		long queueId = 0L;
		if (*(int*)((byte*)f + 32) != 0)
		{
			queueId = gop((CScanUser*)(*(int*)((byte*)f + 32)));
		}
		long result = queueId;
		return result;
	}

	internal static unsafe void gqr(CScanUserManager* f, long lQueueID)
	{
		// The new queue id is stored and gqh runs only when a user exists and the id actually
		// changes, so setting the same id does nothing.
		if (*(int*)((byte*)f + 32) != 0 && gop((CScanUser*)(*(int*)((byte*)f + 32))) != lQueueID)
		{
			goq((CScanUser*)(*(int*)((byte*)f + 32)), lQueueID);
			gqh(f);
		}
	}

	internal static unsafe CRuntimeClass* gqw()
	{
		CRuntimeClass* result = jdb();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CScanUser** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gqx());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe CRuntimeClass* grk()
	{
		CRuntimeClass* result = jcw();
		return result;
	}

	internal static unsafe CRuntimeClass* gro()
	{
		CRuntimeClass* result = jdb();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, tag_securitykeyword** pOb)
	{
		*(int*)pOb = (int)jdg(ar, grp());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe void gru(aey* f)
	{
		gsc((afc*)f);
	}

	internal static unsafe void grv(abv* f)
	{
		gsd((aaq*)f);
	}

	internal static unsafe void grw(aez* f)
	{
		gse((afd*)f);
	}

	internal static unsafe void grx(afa* f)
	{
		gsf((afe*)f);
	}

	internal static unsafe void gry(acd* f)
	{
		gsg((aar*)f);
	}

	internal static unsafe void grz(afb* f)
	{
		gsh((aff*)f);
	}

	internal static unsafe void gsb(im* f)
	{
		jce((CObArray*)f);
	}

	internal static unsafe void gsc(afc* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe void gsd(aaq* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe void gse(afd* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe void gsf(afe* f)
	{
		gpd((CProgressObList*)f);
	}

	internal static unsafe void gsg(aar* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe void gsh(aff* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe AFX_MSGMAP* gsk(CConfigurationManager* f)
	{
		AFX_MSGMAP* result = gsl();
		return result;
	}

	internal static unsafe void* gsx(CKeywordGroupDefinition.tag_groupingitem* f, uint A_0)
	{
		gta(f);
		// gta always runs. Bit 0 of A_0 decides whether the 40-byte block is also freed, and the
		// original pointer is returned either way.
		if ((A_0 & 1) != 0)
		{
			delete((void*)f, 40u);
		}
		void* result = (void*)f;
		return result;
	}

	internal static unsafe int gtc(CConfigurationManager* f, __POSITION** pos, CScanQueue** ppQueueToken)
	{
		int result = -2147220990;
		// When fkj reports zero for the list at offset 116, the method returns the initial
		// negative code and touches neither pos nor the output.
		if (fkj((CObList*)((byte*)f + 116)) != 0)
		{
			// A position of 0 means the walk has not started, so it is set to the list head from
			// fkk.
			if (*(int*)pos == 0)
			{
				*(int*)pos = (int)fkk((CObList*)((byte*)f + 116));
			}
			if (*(int*)pos != 0 && *(int*)pos != -1)
			{
				result = 0;
				*(int*)ppQueueToken = *(int*)hfc((afe*)((byte*)f + 116), pos);
				// Once hfc leaves pos at 0, it becomes -1. The next call then returns 1 with a
				// null item instead of starting over from the head.
				if (*(int*)pos == 0)
				{
					*(int*)pos = -1;
				}
			}
			else
			{
				*(int*)ppQueueToken = 0;
				// A result of 1 means the list is used up and the output item is null.
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe CScanQueue* gtd(CConfigurationManager* f)
	{
		CScanQueue* result;
		// The queue cached at offset 148 is returned only if gtx still accepts it for this
		// configuration. Otherwise the result is null.
		if (*(int*)((byte*)f + 148) != 0 && gtx(f, (CScanQueue*)(*(int*)((byte*)f + 148))) != 0)
		{
			result = (CScanQueue*)(*(int*)((byte*)f + 148));
		}
		else
		{
			result = null;
		}
		return result;
	}

	internal static unsafe int gte(CConfigurationManager* f, CScanQueue** ppQueueToken)
	{
		CScanQueue* ptr = gtd(f);
		int result;
		// When the current queue's gut flags have bit 0x400000 set, the method returns an error
		// and leaves the output untouched. Otherwise it writes the queue, which may be null, and
		// returns 0.
		if ((ptr != null) && (gut(ptr) & 0x400000u) != 0)
		{
			result = -2147220940;
		}
		else
		{
			*(int*)ppQueueToken = (int)ptr;
			result = 0;
		}
		return result;
	}

	internal static unsafe int gtf(CConfigurationManager* f, CScanQueue* pQueueToken)
	{
		int result = -2147220991;
		// Only a non-null queue that gtx accepts replaces the cached one at 148. Any other input
		// returns the negative code and keeps the old value.
		if (pQueueToken != null && gtx(f, pQueueToken) != 0)
		{
			*(int*)((byte*)f + 148) = (int)pQueueToken;
			result = 0;
		}
		return result;
	}

	internal static unsafe int gtp(CConfigurationManager* f, __POSITION** pos, CKeywordSetDefinition** ppKeysetDef)
	{
		int result = -2147220972;
		// Keyset definitions from the list at offset 32, walked with the same 0 and -1 position
		// protocol as gtc.
		if (fkj((CObList*)((byte*)f + 32)) != 0)
		{
			if (*(int*)pos == 0)
			{
				*(int*)pos = (int)fkk((CObList*)((byte*)f + 32));
			}
			if (*(int*)pos != 0 && *(int*)pos != -1)
			{
				result = 0;
				*(int*)ppKeysetDef = *(int*)hfg((afc*)((byte*)f + 32), pos);
				if (*(int*)pos == 0)
				{
					*(int*)pos = -1;
				}
			}
			else
			{
				*(int*)ppKeysetDef = 0;
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe CRuntimeClass* gtz()
	{
		CRuntimeClass* result = hdk();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CScanQueue** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gua());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe void gug(std.afi* f)
	{
		hgq((std.aen*)f);
	}

	internal static unsafe void guh(std.afj* f)
	{
		hgj((std.aem*)f);
	}

	internal static unsafe void guj(CScanQueue* f, CItemType* pNewItemType)
	{
		hfh((aez*)((byte*)f + 68), pNewItemType);
	}

	internal static unsafe int gvf(CScanQueue* f, __POSITION** pos, CItemType** ppItemType)
	{
		int result = -2147220976;
		// Item types from the queue's list at offset 68, using the same position protocol. hfh
		// adds to that same list.
		if (fkj((CObList*)((byte*)f + 68)) != 0)
		{
			if (*(int*)pos == 0)
			{
				*(int*)pos = (int)fkk((CObList*)((byte*)f + 68));
			}
			if (*(int*)pos != 0 && *(int*)pos != -1)
			{
				result = 0;
				*(int*)ppItemType = *(int*)hfj((afd*)((byte*)f + 68), pos);
				if (*(int*)pos == 0)
				{
					*(int*)pos = -1;
				}
			}
			else
			{
				*(int*)ppItemType = 0;
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe CRuntimeClass* gvn()
	{
		CRuntimeClass* result = hdk();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CScanFileDesc** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gvo());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe void gvt(afl* f)
	{
		gvu((afm*)f);
	}

	internal static unsafe void gvu(afm* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe int gvw(CScanFileDesc* f, __POSITION** pos, CScanxItmTyp** ppScanxItmTyp)
	{
		int result = -2147220974;
		// Scan item types from the list at offset 20. gvx adds to it, and walks use the 0 and -1
		// position protocol.
		if (fkj((CObList*)((byte*)f + 20)) != 0)
		{
			if (*(int*)pos == 0)
			{
				*(int*)pos = (int)fkk((CObList*)((byte*)f + 20));
			}
			if (*(int*)pos != 0 && *(int*)pos != -1)
			{
				result = 0;
				*(int*)ppScanxItmTyp = *(int*)hfm((afm*)((byte*)f + 20), pos);
				if (*(int*)pos == 0)
				{
					*(int*)pos = -1;
				}
			}
			else
			{
				*(int*)ppScanxItmTyp = 0;
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe void gvx(CScanFileDesc* f, CScanxItmTyp* pNewScanxItmTyp)
	{
		hfk((afl*)((byte*)f + 20), pNewScanxItmTyp);
	}

	internal static unsafe CRuntimeClass* gxa()
	{
		CRuntimeClass* result = hdk();
		return result;
	}

	internal static unsafe CArchive* fol(CArchive* ar, CScanxItmTyp** pOb)
	{
		*(int*)pOb = (int)jdg(ar, gxb());
		CArchive* result = ar;
		return result;
	}

	internal static unsafe void gxg(afn* f)
	{
		gxh((afo*)f);
	}

	internal static unsafe void gxh(afo* f)
	{
		jdr((CObList*)f);
	}

	internal static unsafe int gxj(CScanxItmTyp* f, __POSITION** pos, CScanField** ppScanField)
	{
		int result = -2147220973;
		// Scan fields from the list at offset 48. Like the other walkers, it returns its own
		// negative code when fkj reports zero, 0 with an item, or 1 when the list is used up.
		if (fkj((CObList*)((byte*)f + 48)) != 0)
		{
			if (*(int*)pos == 0)
			{
				*(int*)pos = (int)fkk((CObList*)((byte*)f + 48));
			}
			if (*(int*)pos != 0 && *(int*)pos != -1)
			{
				result = 0;
				*(int*)ppScanField = *(int*)hfp((afo*)((byte*)f + 48), pos);
				if (*(int*)pos == 0)
				{
					*(int*)pos = -1;
				}
			}
			else
			{
				*(int*)ppScanField = 0;
				result = 1;
			}
		}
		return result;
	}
}
