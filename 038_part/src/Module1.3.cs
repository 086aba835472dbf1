/*
 * Supplies the member routines behind several scan and keyword object types, plus the container,
 * string-buffer and list helpers they rely on. Objects are reached through raw pointers and fixed
 * byte offsets, and typed wrappers cast to CObList or CObArray before forwarding to shared list
 * routines. gxm and gzn-style enumerators share a cursor protocol where a null position means
 * start and -1 means finished. Array helpers keep a data pointer at offset 4 and an element count
 * at offset 8, and archive routines write or read that count before moving the elements. The
 * string buffer holds a pointer at offset 0 and a 0x80-character inline buffer at offset 4.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns the next CScanField from the list at offset 20, driven by the caller's *pos cursor.
    /// With two fields: call one starts from fkk's first position and returns field one; call two
    /// returns field two and leaves *pos -1; call three returns 1 with a null field. If fkj reports
    /// zero for the list, *ppScanField is not written and the initial negative code is returned.
    /// </summary>
    internal static int gxk(CScanxItmTyp* f, __POSITION** pos, CScanField** ppScanField)
    {
        int rReturn = -2147220973;
        CScanField* pScanField;
        if (fkj((CObList*)((nint)f + 20)) != 0)
        {
            // A null cursor means the caller has not started yet, so the walk begins at the
            // position fkk returns.
            if (*pos == null)
            {
                *pos = fkk((CObList*)((nint)f + 20));
            }
            // The -1 sentinel must be tested here, otherwise a finished walk would be passed back
            // into hfp as a real position.
            if ((*pos != null) && (*pos != (__POSITION*)(nint)(-1)))
            {
                rReturn = 0;
                pScanField = *hfp((afo*)((nint)f + 20), pos);
                // If the fetch leaves *pos null, it is replaced by -1 so the next call reports the
                // end instead of restarting from the first element.
                if (*pos == null)
                {
                    *pos = (__POSITION*)(nint)(-1);
                }
            }
            else
            {
                pScanField = null;
                rReturn = 1;
            }
            *ppScanField = pScanField;
        }
        return rReturn;
    }

    internal static void gxl(CScanxItmTyp* f, CScanField* pNewScanField)
    {
        // The field is appended to the list at offset 48, which gxk does not walk.
        hfn((afn*)((nint)f + 48), pNewScanField);
    }

    internal static void gxm(CScanxItmTyp* f, CScanField* pITScanField)
    {
        // The list at offset 20 is the one gxk enumerates, so fields added here are what gxk
        // returns.
        hfn((afn*)((nint)f + 20), pITScanField);
    }

    /// <summary>
    /// This returns the same runtime class as gzb, haj, hbv, hcm, hcx, and the class fol uses for
    /// CPropertyBagObject.
    /// </summary>
    internal static CRuntimeClass* gxr()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    /// <summary>
    /// Reads one object from the archive using the runtime class from gxs and stores it in *pOb; ar
    /// is returned so reads can be chained.
    /// </summary>
    internal static CArchive* fol(CArchive* ar, CScanField** pOb)
    {
        *pOb = (CScanField*)jdg(ar, gxs());
        return ar;
    }

    /// <summary>
    /// The schema version is read from the archive before the property-bag data, so the stream
    /// position moves past it even though the value is not used here.
    /// </summary>
    internal static void gyz(CScanField* f, CArchive* ar)
    {
        uint nSchemaVersion = jeo(ar);
        hdy((CPropertyBagObject*)f, ar);
    }

    internal static CRuntimeClass* gzb()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CItemType** pOb)
    {
        *pOb = (CItemType*)jdg(ar, gzc());
        return ar;
    }

    /// <summary>
    /// Same cursor protocol as gxk, applied to the CKeywordType list at offset 20 of a CItemType:
    /// null starts, -1 marks the end, and 1 is returned once the end is reached.
    /// </summary>
    internal static int gzn(CItemType* f, __POSITION** pos, CKeywordType** ppKeyType)
    {
        int rReturn = -2147220975;
        CKeywordType* pKeyType;
        if (fkj((CObList*)((nint)f + 20)) != 0)
        {
            if (*pos == null)
            {
                *pos = fkk((CObList*)((nint)f + 20));
            }
            if ((*pos != null) && (*pos != (__POSITION*)(nint)(-1)))
            {
                rReturn = 0;
                pKeyType = *fwa((aar*)((nint)f + 20), pos);
                // Setting -1 after the last element keeps a later call from wrapping back to the
                // start.
                if (*pos == null)
                {
                    *pos = (__POSITION*)(nint)(-1);
                }
            }
            else
            {
                pKeyType = null;
                rReturn = 1;
            }
            *ppKeyType = pKeyType;
        }
        return rReturn;
    }

    /// <summary>
    /// Rebuilds the array at offset 152 from lstGroupingStructure. hjs empties it first, so entries
    /// from an earlier call do not remain. Each grouping item pointer is appended in index order
    /// through hju. An empty input list leaves the array empty.
    /// </summary>
    internal static void had(CItemType* f, afh* lstGroupingStructure)
    {
        hjs((nc*)((nint)f + 152));
        int nIndex = 0;
        // The outer check plus do-while behave as a plain while loop, so a zero count skips the
        // body entirely.
        if (nIndex < hje(lstGroupingStructure))
        {
            do
            {
                CKeywordGroupDefinition.tag_groupingitem* pGroupingItem = *hjf(lstGroupingStructure, nIndex);
                hju((nc*)((nint)f + 152), (long*)pGroupingItem);
                nIndex++;
            }
            while (nIndex < hje(lstGroupingStructure));

        }
    }

    internal static CRuntimeClass* haj()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CKeywordType** pOb)
    {
        *pOb = (CKeywordType*)jdg(ar, hak());
        return ar;
    }

    internal static void hbf(CKeywordType* f, CArchive* ar)
    {
        uint nSchemaVersion = jeo(ar);
        hdy((CPropertyBagObject*)f, ar);
    }

    /// <summary>
    /// Byte 20 takes the requested state and byte 21 is set to true on every call, so byte 21 shows
    /// whether hbg has run on the object.
    /// </summary>
    internal static void hbg(CKeywordType* f, [MarshalAs(UnmanagedType.U1)] bool bActive)
    {
        *(bool*)((nint)f + 20) = bActive;
        *(bool*)((nint)f + 21) = true;
    }

    /// <summary>
    /// The CDateKeywordType routines below return fixed values and ignore f.
    /// </summary>
    internal static long hbl(CDateKeywordType* f)
    {
        long rReturn = 0L;
        return rReturn;
    }

    internal static long hbo(CDateKeywordType* f)
    {
        long rReturn = 4L;
        return rReturn;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hbp(CDateKeywordType* f)
    {
        bool rReturn = false;
        return rReturn;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hbq(CDateKeywordType* f)
    {
        bool rReturn = true;
        return rReturn;
    }

    internal static long hbr(CDateKeywordType* f)
    {
        long rReturn = 0L;
        return rReturn;
    }

    internal static CRuntimeClass* hbv()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CKeywordSetDefinition** pOb)
    {
        *pOb = (CKeywordSetDefinition*)jdg(ar, hbw());
        return ar;
    }

    internal static void hcc(CKeywordSetDefinition* f, CArchive* ar)
    {
        uint nSchemaVersion = jeo(ar);
        hdy((CPropertyBagObject*)f, ar);
    }

    internal static CRuntimeClass* hcm()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CKeywordGroupDefinition** pOb)
    {
        *pOb = (CKeywordGroupDefinition*)jdg(ar, hcn());
        return ar;
    }

    internal static CRuntimeClass* hcx()
    {
        CRuntimeClass* pRuntimeClass = hdk();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CFileType** pOb)
    {
        *pOb = (CFileType*)jdg(ar, hcy());
        return ar;
    }

    internal static void hdg(CFileType* f, CArchive* ar)
    {
        uint nSchemaVersion = jeo(ar);
        hdy((CPropertyBagObject*)f, ar);
    }

    internal static CRuntimeClass* hdj()
    {
        CRuntimeClass* pRuntimeClass = jdb();
        return pRuntimeClass;
    }

    /// <summary>
    /// Same archive read pattern as the other fol overloads, here with the runtime class from hdk.
    /// </summary>
    internal static CArchive* fol(CArchive* ar, CPropertyBagObject** pOb)
    {
        *pOb = (CPropertyBagObject*)jdg(ar, hdk());
        return ar;
    }

    internal static void hdq(std.afq* f)
    {
        iza((ATL.dl*)f);
    }

    /// <summary>
    /// Copies both containers from pGeneric into f: the one at offset 4 through hgk and the one at
    /// offset 12 through hgd. Each assignment checks for self-assignment.
    /// </summary>
    internal static void hdx(CPropertyBagObject* f, CPropertyBagObject* pGeneric)
    {
        hgk((std.afi*)((nint)f + 4), (std.afi*)((nint)pGeneric + 4));
        hgd((std.afj*)((nint)f + 12), (std.afj*)((nint)pGeneric + 12));
    }

    internal static CRuntimeClass* hee()
    {
        CRuntimeClass* pRuntimeClass = jfn();
        return pRuntimeClass;
    }

    internal static CArchive* fol(CArchive* ar, CProgressObList** pOb)
    {
        *pOb = (CProgressObList*)jdg(ar, hef());
        return ar;
    }

    internal static std.afs* hej(std.aft* f)
    {
        std.afs* rReturn = hem((std.afw*)f);
        return rReturn;
    }

    /// <summary>
    /// Returns true when the two positions differ, as the negation of hhf, which compares the node
    /// pointers at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hek(std.afw* f, std.afw* _Right)
    {
        bool rReturn;
        if (!hhf(f, _Right))
        {
            rReturn = true;
        }
        else
        {
            rReturn = false;
        }
        return rReturn;
    }

    internal static std.afs* hem(std.afw* f)
    {
        // The node pointer is stored as a 32-bit int at offset 0, and the value sits 0x10 bytes
        // into the node, so this returns a pointer to the stored value.
        std.afs* rReturn = (std.afs*)(*(int*)f + 0x10);
        return rReturn;
    }

    internal static std.afq* hen(std.afr* f)
    {
        std.afq* rReturn = heq((std.afv*)f);
        return rReturn;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool heo(std.afv* f, std.afv* _Right)
    {
        bool rReturn;
        if (!hhh(f, _Right))
        {
            rReturn = true;
        }
        else
        {
            rReturn = false;
        }
        return rReturn;
    }

    internal static std.afq* heq(std.afv* f)
    {
        std.afq* rReturn = (std.afq*)(*(int*)f + 0x10);
        return rReturn;
    }

    internal static char* her(ATL.afx* f)
    {
        // Returns the current buffer pointer, which is either the inline storage at offset 4 or a
        // heap block.
        char* rReturn = *(char**)f;
        return rReturn;
    }

    internal static void hes(ATL.afx* f)
    {
        // The buffer is released only when it is not the inline storage, as decided in hkv.
        hkv(*(char**)f, (char*)((nint)f + 4), 0x80);
    }

    /// <summary>
    /// The pointer must aim at the inline buffer before hhj runs. hlb compares the current pointer
    /// with the inline buffer to decide between freeing, reallocating or reusing, so a stale
    /// pointer would be handled as a heap block.
    /// </summary>
    internal static ATL.afx* het(ATL.afx* f, char* psz)
    {
        *(char**)f = (char*)((nint)f + 4);
        hhj(f, psz);
        return f;
    }

    /// <summary>
    /// Typed wrappers from here down cast their container to CObArray or CObList and forward to the
    /// shared routines, so the element types are enforced only by the cast.
    /// </summary>
    internal static int heu(im* f, tag_securitykeyword* newElement)
    {
        int rReturn = ekr((CObArray*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static tag_securitykeyword* hev(im* f, int nIndex)
    {
        tag_securitykeyword* rReturn = (tag_securitykeyword*)ekq((CObArray*)f, nIndex);
        return rReturn;
    }

    internal static __POSITION* hew(afb* f, CFileType* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CFileType** hey(aff* f, __POSITION** rPosition)
    {
        CFileType** rReturn = (CFileType**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    internal static __POSITION* hez(afa* f, CScanQueue* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static __POSITION* hfb(afe* f, __POSITION* position, CScanQueue* newElement)
    {
        __POSITION* rReturn = jfo((CObList*)f, position, (CObject*)newElement);
        return rReturn;
    }

    internal static CScanQueue** hfc(afe* f, __POSITION** rPosition)
    {
        CScanQueue** rReturn = (CScanQueue**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    internal static CScanQueue** hfd(afe* f)
    {
        CScanQueue** rReturn = (CScanQueue**)gei((CObList*)f);
        return rReturn;
    }

    internal static __POSITION* hfe(aey* f, CKeywordSetDefinition* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CKeywordSetDefinition** hfg(afc* f, __POSITION** rPosition)
    {
        CKeywordSetDefinition** rReturn = (CKeywordSetDefinition**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    /// <summary>
    /// Unlike the overload below, this passes a whole list to jdn rather than a single element.
    /// </summary>
    internal static void hfh(aez* f, aez* pNewList)
    {
        jdn((CObList*)f, (CObList*)pNewList);
    }

    internal static __POSITION* hfh(aez* f, CItemType* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CItemType** hfj(afd* f, __POSITION** rPosition)
    {
        CItemType** rReturn = (CItemType**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    internal static __POSITION* hfk(afl* f, CScanxItmTyp* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CScanxItmTyp** hfm(afm* f, __POSITION** rPosition)
    {
        CScanxItmTyp** rReturn = (CScanxItmTyp**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    internal static __POSITION* hfn(afn* f, CScanField* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CScanField** hfp(afo* f, __POSITION** rPosition)
    {
        CScanField** rReturn = (CScanField**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    internal static __POSITION* hfq(abv* f, CKeywordGroupDefinition* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static __POSITION* hfs(acd* f, CKeywordType* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static __POSITION* hfu(aar* f, __POSITION* position, CKeywordType* newElement)
    {
        __POSITION* rReturn = jfo((CObList*)f, position, (CObject*)newElement);
        return rReturn;
    }

    internal static __POSITION* hfv(aew* f, CScanUser* newElement)
    {
        __POSITION* rReturn = jdn((CObList*)f, (CObject*)newElement);
        return rReturn;
    }

    internal static CScanUser** hfx(aex* f, __POSITION** rPosition)
    {
        CScanUser** rReturn = (CScanUser**)fkm((CObList*)f, rPosition);
        return rReturn;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hfz(std.afy* f)
    {
        bool rReturn;
        if (*(int*)f == 0)
        {
            rReturn = false;
        }
        else
        {
            rReturn = true;
        }
        return rReturn;
    }

    internal static CConfigurationManager* hga(std.afy* f)
    {
        CConfigurationManager* rReturn = *(CConfigurationManager**)f;
        return rReturn;
    }

    internal static CConfigurationManager* hgb(std.afy* f)
    {
        CConfigurationManager* rReturn = *(CConfigurationManager**)f;
        return rReturn;
    }

    /// <summary>
    /// A null pointer is skipped. Otherwise the held pointer is passed to hhu, with hht giving the
    /// same storage reinterpreted.
    /// </summary>
    internal static void hgc(std.afy* f)
    {
        if (*(int*)f != 0)
        {
            hhu(hht((std.agf*)f), *(int*)f);
        }
    }

    /// <summary>
    /// Assignment helper that returns f so calls can be chained.
    /// </summary>
    internal static std.afj* hgd(std.afj* f, std.afj* _Right)
    {
        hhx((std.aem*)f, (std.aem*)_Right);
        return f;
    }

    /// <summary>
    /// Builds the position in _Pnode from the node hkx returns for _Keyval and from the list
    /// pointer that jit gives.
    /// </summary>
    internal static std.aft* hgf(std.aem* f, std.aft* _Pnode, ATL.dl* _Keyval)
    {
        hhb(_Pnode, hkx(f, _Keyval), jit(f));
        return _Pnode;
    }

    internal static uint hgg(std.aem* f)
    {
        // The element count lives at offset 4 of the list header that hhv returns. hir resets this
        // same field to zero.
        uint rReturn = (uint)(*(int*)((nint)hhv(f) + 4));
        return rReturn;
    }

    internal static std.aft* hgh(std.aem* f, std.aft* _Pnode)
    {
        std.aga* _Plist = jit(f);
        // The head node read from offset 0 of the list becomes the position, so the result is the
        // past-the-end position.
        hhb(_Pnode, (std.afz*)*(int*)_Plist, _Plist);
        return _Pnode;
    }

    internal static void hgj(std.aem* f)
    {
        std.aga* _Plist = jit(f);
        // hky receives the list together with the allocator view from hhw.
        hky(_Plist, hhw(f));
    }

    /// <summary>
    /// Assignment helper for the container at offset 4 that returns f for chaining.
    /// </summary>
    internal static std.afi* hgk(std.afi* f, std.afi* _Right)
    {
        hib((std.aen*)f, (std.aen*)_Right);
        return f;
    }

    internal static std.afr* hgm(std.aen* f, std.afr* _Pnode, ATL.dl* _Keyval)
    {
        hhc(_Pnode, hkz(f, _Keyval), jiv(f));
        return _Pnode;
    }

    internal static uint hgn(std.aen* f)
    {
        uint rReturn = (uint)(*(int*)((nint)hhz(f) + 4));
        return rReturn;
    }

    /// <summary>
    /// Same as hgh for the second list type: the position is set at the head node, which is the
    /// past-the-end position.
    /// </summary>
    internal static std.afr* hgo(std.aen* f, std.afr* _Pnode)
    {
        std.agc* _Plist = jiv(f);
        hhc(_Pnode, (std.agb*)*(int*)_Plist, _Plist);
        return _Pnode;
    }

    internal static void hgq(std.aen* f)
    {
        std.agc* _Plist = jiv(f);
        hla(_Plist, hia(f));
    }

    internal static std.aft* hhb(std.aft* f, std.afz* A_0, std.aga* A_1)
    {
        hhd((std.afw*)f, A_0, A_1);
        return f;
    }

    internal static std.afr* hhc(std.afr* f, std.agb* A_0, std.agc* A_1)
    {
        hhe((std.afv*)f, A_0, A_1);
        return f;
    }

    internal static std.afw* hhd(std.afw* f, std.afz* A_0, std.aga* A_1)
    {
        hhg((std.agd*)f, A_0, A_1);
        return f;
    }

    internal static std.afv* hhe(std.afv* f, std.agb* A_0, std.agc* A_1)
    {
        hhi((std.age*)f, A_0, A_1);
        return f;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hhf(std.afw* f, std.afw* _Right)
    {
        bool rReturn;
        // Two positions are equal exactly when their node pointers at offset 0 match. The list
        // pointer attached by fli is not compared.
        if (*(int*)f == *(int*)_Right)
        {
            rReturn = true;
        }
        else
        {
            rReturn = false;
        }
        return rReturn;
    }

    internal static std.afw* hel(std.afw* f)
    {
        him((std.agd*)f);
        return f;
    }

    /// <summary>
    /// The node is stored as a 32-bit int at offset 0, and fli then records the owning list, so
    /// both parts are set before the position is used.
    /// </summary>
    internal static std.agd* hhg(std.agd* f, std.afz* _Pnode, std.aga* _Plist)
    {
        *(int*)f = (int)_Pnode;
        fli((std._Iterator_base0*)f, (void*)_Plist);
        return f;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hhh(std.afv* f, std.afv* _Right)
    {
        bool rReturn;
        if (*(int*)f == *(int*)_Right)
        {
            rReturn = true;
        }
        else
        {
            rReturn = false;
        }
        return rReturn;
    }

    internal static std.afv* hep(std.afv* f)
    {
        hin((std.age*)f);
        return f;
    }

    internal static std.age* hhi(std.age* f, std.agb* _Pnode, std.agc* _Plist)
    {
        *(int*)f = (int)_Pnode;
        fli((std._Iterator_base0*)f, (void*)_Plist);
        return f;
    }

    /// <summary>
    /// Copies psz, including its terminator, into the buffer, growing it when needed. For "abc",
    /// nLengthW is 4: it fits the 0x80 inline chars and eif copies 8 bytes. A 200-character string
    /// needs 201 chars and moves to the heap.
    /// </summary>
    internal static void hhj(ATL.afx* f, char* psz)
    {
        if (psz == null)
        {
            *(int*)f = 0;
        }
        else
        {
            int nLengthW = (int)wcslen(psz) + 1;
            hlb((char**)f, nLengthW, (char*)((nint)f + 4), 0x80);
            // The byte count is twice the character count because each char is two bytes, and the
            // destination size equals the source size after hlb has sized the buffer.
            eif(*(char**)f, (uint)(nLengthW * 2), (void*)psz, (uint)(nLengthW * 2));
        }
    }

    internal static std.agg* hht(std.agf* f)
    {
        std.agg* rReturn = (std.agg*)f;
        return rReturn;
    }

    internal static std.aga* hhv(std.aem* f)
    {
        std.aga* rReturn = hlc((std.aga*)f);
        return rReturn;
    }

    internal static std.aga* jit(std.aem* f)
    {
        std.aga* rReturn = hld((std.aga*)f);
        return rReturn;
    }

    internal static std.agh* hhw(std.aem* f)
    {
        std.agh* rReturn = hio((std.agk*)f);
        return rReturn;
    }

    /// <summary>
    /// Assigns _Right's contents to f. Comparing f with hle(_Right), which returns its argument,
    /// makes self-assignment a no-op. Otherwise hir empties f first, so the copy made by hlg with a
    /// copy tag does not keep f's old nodes.
    /// </summary>
    internal static std.aem* hhx(std.aem* f, std.aem* _Right)
    {
        std.aem* rReturn;
        if (f == hle(_Right))
        {
            rReturn = f;
        }
        else
        {
            hir(f);
            hip(_Right);
            jiy(f);
            hlf(hhw(f), jiu(_Right));
            std.aem._Copy_tag _Tag = default;
            hlg(f, _Right, _Tag);
            rReturn = f;
        }
        return rReturn;
    }

    internal static std.agc* hhz(std.aen* f)
    {
        std.agc* rReturn = hli((std.agc*)f);
        return rReturn;
    }

    internal static std.agc* jiv(std.aen* f)
    {
        std.agc* rReturn = hlj((std.agc*)f);
        return rReturn;
    }

    internal static std.agj* hia(std.aen* f)
    {
        std.agj* rReturn = his((std.agl*)f);
        return rReturn;
    }

    /// <summary>
    /// Same assignment steps as hhx for the second list type: self-check, clear with hiv, then copy
    /// with hlm.
    /// </summary>
    internal static std.aen* hib(std.aen* f, std.aen* _Right)
    {
        std.aen* rReturn;
        if (f == hlk(_Right))
        {
            rReturn = f;
        }
        else
        {
            hiv(f);
            hit(_Right);
            jja(f);
            hll(hia(f), jiw(_Right));
            std.aen._Copy_tag _Tag = default;
            hlm(f, _Right, _Tag);
            rReturn = f;
        }
        return rReturn;
    }

    internal static std.agh* hio(std.agk* f)
    {
        std.agh* rReturn = (std.agh*)f;
        return rReturn;
    }

    internal static std.agh* jiu(std.aem* f)
    {
        std.agh* rReturn = jix((std.agk*)f);
        return rReturn;
    }

    internal static std.agi* hip(std.aem* f)
    {
        std.agi* rReturn = hiw((std.agm*)f);
        return rReturn;
    }

    internal static std.agi* jiy(std.aem* f)
    {
        std.agi* rReturn = jjb((std.agm*)f);
        return rReturn;
    }

    /// <summary>
    /// Empties the list while keeping its head node. Nodes reached from the head's offset 4 are
    /// handed to hlp. The head's fields at 0, 4 and 8 then point back to the head, which is the
    /// empty shape, and the count at list offset 4 becomes zero, which hgg then reports.
    /// </summary>
    internal static void hir(std.aem* f)
    {
        std.afz* _Hnode;
        std.aga* _List = jit(f);
        hix(_List, null);
        // The head node is read after hix, which has an empty body and so changes nothing.
        _Hnode = (std.afz*)*(int*)_List;
        hlp(_List, hhw(f), (std.afz*)*(int*)((nint)_Hnode + 4));
        *(int*)((nint)_Hnode + 4) = (int)_Hnode;
        *(int*)_Hnode = (int)_Hnode;
        *(int*)((nint)_Hnode + 8) = (int)_Hnode;
        *(int*)((nint)_List + 4) = 0;
    }

    internal static std.agj* his(std.agl* f)
    {
        std.agj* rReturn = (std.agj*)f;
        return rReturn;
    }

    internal static std.agj* jiw(std.aen* f)
    {
        std.agj* rReturn = jiz((std.agl*)f);
        return rReturn;
    }

    internal static std.agi* hit(std.aen* f)
    {
        std.agi* rReturn = hiz((std.agn*)f);
        return rReturn;
    }

    internal static std.agi* jja(std.aen* f)
    {
        std.agi* rReturn = jjc((std.agn*)f);
        return rReturn;
    }

    /// <summary>
    /// Mirror of hir for the second list type: nodes go to hlr, the head links to itself, and the
    /// count returns to zero.
    /// </summary>
    internal static void hiv(std.aen* f)
    {
        std.agb* _Hnode;
        std.agc* _List = jiv(f);
        hja(_List, null);
        _Hnode = (std.agb*)*(int*)_List;
        hlr(_List, hia(f), (std.agb*)*(int*)((nint)_Hnode + 4));
        *(int*)((nint)_Hnode + 4) = (int)_Hnode;
        *(int*)_Hnode = (int)_Hnode;
        *(int*)((nint)_Hnode + 8) = (int)_Hnode;
        *(int*)((nint)_List + 4) = 0;
    }

    internal static std.agi* hiw(std.agm* f)
    {
        std.agi* rReturn = (std.agi*)f;
        return rReturn;
    }

    internal static std.agi* jjb(std.agm* f)
    {
        std.agi* rReturn = (std.agi*)f;
        return rReturn;
    }

    internal static std.agh* jix(std.agk* f)
    {
        std.agh* rReturn = (std.agh*)f;
        return rReturn;
    }

    /// <summary>
    /// Empty body, so calls have no effect.
    /// </summary>
    internal static void hix(std.aga* f, std.afz* _Ptr)
    {
    }

    internal static std.agi* hiz(std.agn* f)
    {
        std.agi* rReturn = (std.agi*)f;
        return rReturn;
    }

    internal static std.agi* jjc(std.agn* f)
    {
        std.agi* rReturn = (std.agi*)f;
        return rReturn;
    }

    internal static std.agj* jiz(std.agl* f)
    {
        std.agj* rReturn = (std.agj*)f;
        return rReturn;
    }

    internal static void hja(std.agc* f, std.agb* _Ptr)
    {
    }

    /// <summary>
    /// Array helpers below read the element count at offset 8 and the data pointer, as a 32-bit
    /// int, at offset 4.
    /// </summary>
    internal static int hjc(nb* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    internal static int hje(afh* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    /// <summary>
    /// Returns the address of slot nIndex. For index 2 with 4-byte slots this is data+8. An index
    /// below 0 or not below the count goes to AfxThrowInvalidArgException, and the default null is
    /// returned only if that call comes back.
    /// </summary>
    internal static CKeywordGroupDefinition.tag_groupingitem** hjf(afh* f, int nIndex)
    {
        CKeywordGroupDefinition.tag_groupingitem** rReturn = default;
        if ((nIndex >= 0) && (nIndex < *(int*)((nint)f + 8)))
        {
            rReturn = (CKeywordGroupDefinition.tag_groupingitem**)(*(int*)((nint)f + 4) + (nint)nIndex * (nint)4);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        return rReturn;
    }

    /// <summary>
    /// Appends at index equal to the current count and returns that index. With 3 elements, the new
    /// one goes to index 3 and 3 is returned.
    /// </summary>
    internal static int hjg(afh* f, CKeywordGroupDefinition.tag_groupingitem** newElement)
    {
        int rReturn = *(int*)((nint)f + 8);
        hmf(f, rReturn, newElement);
        return rReturn;
    }

    /// <summary>
    /// Serializes the array. After the base ekx step, the count is written with jbr when elc is
    /// nonzero. Otherwise the count is read with jbq and the array is resized to it with hme. hmq
    /// then moves count elements at the data pointer, so the resize must come first for the read
    /// side to have room.
    /// </summary>
    internal static void hji(afh* f, CArchive* A_0)
    {
        ekx((CObject*)f, A_0);
        if (elc(A_0) != 0)
        {
            jbr(A_0, (uint)(*(int*)((nint)f + 8)));
        }
        else
        {
            uint countOut = jbq(A_0);
            hme(f, (int)countOut, -1);
        }
        hmq(A_0, *(int*)((nint)f + 4), *(int*)((nint)f + 8));
    }

    internal static void hjk(afg* f, long key, ATL.dl* newValue)
    {
        iyz(hmg(f, key), newValue);
    }

    /// <summary>
    /// Returns null when the count at offset 12 is zero and -1 as a start marker otherwise, so
    /// callers can tell an empty map from a non-empty one.
    /// </summary>
    internal static __POSITION* hjl(afg* f)
    {
        __POSITION* rReturn;
        if (*(int*)((nint)f + 12) == 0)
        {
            rReturn = null;
        }
        else
        {
            rReturn = (__POSITION*)(nint)(-1);
        }
        return rReturn;
    }

    internal static int hjq(nc* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    internal static int hjr(nc* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    /// <summary>
    /// Resizing to 0 empties the array. had depends on this before refilling it.
    /// </summary>
    internal static void hjs(nc* f)
    {
        hmi(f, 0, -1);
    }

    internal static long* hjt(nc* f, int nIndex)
    {
        long* rReturn = default;
        if ((nIndex >= 0) && (nIndex < *(int*)((nint)f + 8)))
        {
            // Elements here are 8 bytes wide, so index 2 lands at data+16.
            rReturn = (long*)(*(int*)((nint)f + 4) + (nint)nIndex * (nint)8);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        return rReturn;
    }

    /// <summary>
    /// Appends at the end and returns the new element's index, which was the count before the call.
    /// </summary>
    internal static int hju(nc* f, long* newElement)
    {
        int rReturn = *(int*)((nint)f + 8);
        hmj(f, rReturn, newElement);
        return rReturn;
    }

    /// <summary>
    /// Same serialization order as hji: count first, resize on read, then fdm moves the 8-byte
    /// elements.
    /// </summary>
    internal static void hjw(nc* f, CArchive* A_0)
    {
        ekx((CObject*)f, A_0);
        if (elc(A_0) != 0)
        {
            jbr(A_0, (uint)(*(int*)((nint)f + 8)));
        }
        else
        {
            uint countOut = jbq(A_0);
            hmi(f, (int)countOut, -1);
        }
        fdm(A_0, *(int*)((nint)f + 4), *(int*)((nint)f + 8));
    }

    /// <summary>
    /// The value produced by hmk for key is handed to iyz together with newValue.
    /// </summary>
    internal static void hjz(nd* f, long* key, char* newValue)
    {
        iyz(hmk(f, key), newValue);
    }

    internal static std.afy* hkd(std.afy* f)
    {
        std._Zero_then_variadic_args_t _Args = default;
        hmr((std.agf*)f, _Args);
        return f;
    }

    internal static int hkf(afk* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    internal static int* hkg(afk* f, int nIndex)
    {
        int* rReturn = default;
        if ((nIndex >= 0) && (nIndex < *(int*)((nint)f + 8)))
        {
            rReturn = (int*)(*(int*)((nint)f + 4) + (nint)nIndex * (nint)4);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        return rReturn;
    }

    /// <summary>
    /// Same archive order as hji, with hmm resizing and hms moving the 4-byte elements.
    /// </summary>
    internal static void hki(afk* f, CArchive* A_0)
    {
        ekx((CObject*)f, A_0);
        if (elc(A_0) != 0)
        {
            jbr(A_0, (uint)(*(int*)((nint)f + 8)));
        }
        else
        {
            uint countOut = jbq(A_0);
            hmm(f, (int)countOut, -1);
        }
        hms(A_0, *(int*)((nint)f + 4), *(int*)((nint)f + 8));
    }

    internal static int hkk(afp* f)
    {
        int rReturn = *(int*)((nint)f + 8);
        return rReturn;
    }

    internal static int* hkl(afp* f, int nIndex)
    {
        int* rReturn = default;
        if ((nIndex >= 0) && (nIndex < *(int*)((nint)f + 8)))
        {
            rReturn = (int*)(*(int*)((nint)f + 4) + (nint)nIndex * (nint)4);
        }
        else
        {
            AfxThrowInvalidArgException();
        }
        return rReturn;
    }

    /// <summary>
    /// Same as hki for the afp array, which uses hmn to resize.
    /// </summary>
    internal static void hkn(afp* f, CArchive* A_0)
    {
        ekx((CObject*)f, A_0);
        if (elc(A_0) != 0)
        {
            jbr(A_0, (uint)(*(int*)((nint)f + 8)));
        }
        else
        {
            uint countOut = jbq(A_0);
            hmn(f, (int)countOut, -1);
        }
        hms(A_0, *(int*)((nint)f + 4), *(int*)((nint)f + 8));
    }

    internal static std.agp* hku(std.afj* f, std.agp* _Pnode, std.afu* _Val)
    {
        hnd((std.aem*)f, _Pnode, hnc(_Val));
        return _Pnode;
    }

    /// <summary>
    /// Only a heap block is freed. The inline buffer is part of the owning object and must not
    /// reach free.
    /// </summary>
    internal static void hkv(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
    {
        if (pBuff != pszFixedBuffer)
        {
            free(pBuff);
        }
    }

    /// <summary>
    /// Stores *_New_val into *_Val and returns the previous value, so the caller owns the old
    /// pointer.
    /// </summary>
    internal static CConfigurationManager* hkw(CConfigurationManager** _Val, CConfigurationManager** _New_val)
    {
        CConfigurationManager* rReturn;
        CConfigurationManager* _Result = *_Val;
        *_Val = *_New_val;
        rReturn = _Result;
        return rReturn;
    }

    /// <summary>
    /// Makes *ppBuff hold nLength chars, using the inline buffer when nLength is at most
    /// nFixedBufferLength. For example, with 129 chars and an inline pointer, it allocates 129*2
    /// bytes with calloc. A heap buffer shrinking to 100 chars is freed and the inline buffer is
    /// used again. Null arguments or a negative length go to eie first.
    /// </summary>
    internal static void hlb(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength)
    {
        char* pszNew;
        if (ppBuff == null)
        {
            eie(-2147024809);
        }
        if (nLength < 0)
        {
            eie(-2147024809);
        }
        if (pszFixedBuffer == null)
        {
            eie(-2147024809);
        }
        // A heap buffer is grown with _recalloc, which keeps its contents, or freed when the
        // inline buffer is big enough.
        if (*ppBuff != pszFixedBuffer)
        {
            if (nLength > nFixedBufferLength)
            {
                pszNew = (char*)_recalloc(*ppBuff, (uint)nLength, 2u);
                if (pszNew == null)
                {
                    eie(-2147024882);
                }
                *ppBuff = pszNew;
            }
            else
            {
                free(*ppBuff);
                *ppBuff = pszFixedBuffer;
            }
        }
        else if (nLength > nFixedBufferLength)
        {
            *ppBuff = (char*)calloc((uint)nLength, 2u);
        }
        else
        {
            *ppBuff = pszFixedBuffer;
        }
        // This catches a failed calloc in the inline-to-heap case, which is not checked where the
        // allocation is made.
        if (*ppBuff == null)
        {
            eie(-2147024882);
        }
    }

    internal static std.aga* hlc(std.aga* _Val)
    {
        std.aga* rReturn = _Val;
        return rReturn;
    }

    internal static std.aga* hld(std.aga* _Val)
    {
        std.aga* rReturn = _Val;
        return rReturn;
    }

    internal static std.aem* hle(std.aem* _Val)
    {
        std.aem* rReturn = _Val;
        return rReturn;
    }

    /// <summary>
    /// Empty body, so hhx's call to it changes nothing.
    /// </summary>
    internal static void hlf(std.agh* _Left, std.agh* _Right)
    {
    }

    /// <summary>
    /// hnl processes _Val1, then hmo is given the value fzw reads from _Val2. f is returned so
    /// construction can be chained.
    /// </summary>
    internal static std.agm* hlh(std.agm* f, std._One_then_variadic_args_t __unnamed000, std.agi* _Val1, std._Zero_then_variadic_args_t* _Val2)
    {
        hnl(_Val1);
        hmo((std.agk*)f, *fzw(_Val2));
        return f;
    }

    internal static std.agc* hli(std.agc* _Val)
    {
        std.agc* rReturn = _Val;
        return rReturn;
    }

    internal static std.agc* hlj(std.agc* _Val)
    {
        std.agc* rReturn = _Val;
        return rReturn;
    }

    internal static std.aen* hlk(std.aen* _Val)
    {
        std.aen* rReturn = _Val;
        return rReturn;
    }

    /// <summary>
    /// Empty body, matching hlf for the second list type.
    /// </summary>
    internal static void hll(std.agj* _Left, std.agj* _Right)
    {
    }

    internal static std.agn* hln(std.agn* f, std._One_then_variadic_args_t __unnamed000, std.agi* _Val1, std._Zero_then_variadic_args_t* _Val2)
    {
        hnl(_Val1);
        hmp((std.agl*)f, *fzw(_Val2));
        return f;
    }

    internal static void hlw(nd.CAssoc* f)
    {
        hlz((nd.CPair*)f);
    }

    /// <summary>
    /// Clean-up touches only the value part at offset 8 of the pair, which is handed to iza.
    /// </summary>
    internal static void hlz(nd.CPair* f)
    {
        iza((ATL.dl*)((nint)f + 8));
    }

    /// <summary>
    /// Allocates storage for _Count nodes through fch, using the byte size hnt computes.
    /// </summary>
    internal static std.afz* hmb(std.agh* f, uint _Count)
    {
        std.afz* rReturn = (std.afz*)fch(hnt(_Count));
        return rReturn;
    }

    /// <summary>
    /// Node allocation for the second list type, sized by hnu.
    /// </summary>
    internal static std.agb* hmd(std.agj* f, uint _Count)
    {
        std.agb* rReturn = (std.agb*)fch(hnu(_Count));
        return rReturn;
    }
}
