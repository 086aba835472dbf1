/*
 * Provides low-level helpers that read and write fixed byte offsets inside scan-batch, uploader,
 * key-data-set and dialog objects, along with a growable vector of CScanBatch pointers, map and
 * pointer-array helpers, and bounded memory copy and move routines. The batch vector keeps three
 * 4-byte pointers (first element, one past the last element, end of capacity), and its iterator,
 * push-back, growth and tidy code all read and write those same slots, so the offsets must stay in
 * step. CheckBatchUploadable, CheckBatchQueue and CheckBatchDatabase each decide one part of
 * upload eligibility and return 0 to accept or a negative status to reject. Array removal uses
 * MoveMemorySafe to shift overlapping ranges, and the map and archive helpers throw through
 * AfxThrowInvalidArgException on bad arguments.
 */
using System.IO;

internal unsafe partial class Module1
{
    internal static unsafe std.afz** ForwardAfzPtr(std.afz** _Arg) { std.afz** result = _Arg; return result; }

    internal static unsafe std.afs* AddressOfAfs(std.afs* _Val) { std.afs* result = _Val; return result; }

    /// <summary>
    /// Passes flags 0, so AfsScalarDeletingDestructor runs hdu on the element but does not free its
    /// 8 bytes, and the storage stays with whoever allocated it. The allocator argument is not
    /// used.
    /// </summary>
    internal static unsafe void DestroyAfs(std.agh* allocator, std.afs* _Ptr)
    {
        AfsScalarDeletingDestructor(_Ptr, 0u);
    }

    internal static unsafe std.agb** AddressOfAgbPtr(std.agb** _Val) { std.agb** result = _Val; return result; }

    internal static unsafe void* VoidifyAgbPtr(std.agb** _It) { void* result = (void*)_It; return result; }

    internal static unsafe std.agb** ForwardAgbPtr(std.agb** _Arg) { std.agb** result = _Arg; return result; }

    internal static unsafe std.afq* AddressOfAfq(std.afq* _Val) { std.afq* result = _Val; return result; }

    /// <summary>
    /// Like DestroyAfs: flags 0 means hdq runs and the 16 bytes are not freed.
    /// </summary>
    internal static unsafe void DestroyAfq(std.agj* allocator, std.afq* _Ptr)
    {
        AfqScalarDeletingDestructor(_Ptr, 0u);
    }

    /// <summary>
    /// Stores the pointer held at _New_val in the slot and returns the one it replaced. For
    /// example, a slot holding A with _New_val holding B ends up holding B and returns A. _New_val
    /// is only read.
    /// </summary>
    internal static unsafe std.afz* ExchangeAfzPtr(std.afz** _Val, void** _New_val)
    {
        std.afz* result;

        std.afz* previous = *_Val;
        *_Val = (std.afz*)*_New_val;
        result = previous;
        return result;
    }

    internal static unsafe std.agb* ExchangeAgbPtr(std.agb** _Val, void** _New_val)
    {
        std.agb* result;

        std.agb* previous = *(std.agb**)_Val;
        *(std.agb**)_Val = *(std.agb**)_New_val;
        result = previous;
        return result;
    }

    /// <summary>
    /// Runs hdu on the object and frees its 8 bytes only when bit 0 of flags is set. With flags 0
    /// the memory is left in place, and self is returned either way.
    /// </summary>
    internal static unsafe void* AfsScalarDeletingDestructor(std.afs* self, uint flags)
    {
        hdu(self);
        if ((flags & 1u) != 0u)
        {
            delete(self, 8u);
        }

        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Same pattern as the afs version, but it destroys through hdq and frees 16 bytes when bit 0
    /// is set.
    /// </summary>
    internal static unsafe void* AfqScalarDeletingDestructor(std.afq* self, uint flags)
    {
        hdq(self);
        if ((flags & 1u) != 0u)
        {
            delete(self, 16u);
        }

        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Reinterprets the afu pointer as a string pointer without converting anything.
    /// </summary>
    internal static unsafe ATL.dl* AfuAsString(std.afu* _Val) { ATL.dl* result = (ATL.dl*)_Val; return result; }

    /// <summary>
    /// Builds the association by constructing its pair part at the same address, so the pair must
    /// start at offset 0 of CAssoc.
    /// </summary>
    internal static unsafe nd.CAssoc* ConstructNdAssoc(nd.CAssoc* self, long* key)
    {
        ConstructNdPair((nd.CPair*)self, key);
        return self;
    }

    internal static unsafe afg.CAssoc* ConstructAfgAssoc(afg.CAssoc* self, long key)
    {
        ConstructAfgPair((afg.CPair*)self, key);
        return self;
    }

    /// <summary>
    /// Clears the int at offset 4 first, then overwrites it with hmb applied to the int at offset 0
    /// and 1.
    /// </summary>
    internal static unsafe void InitializeAgvStorage(std.agv* self)
    {
        int* proxy = ((int*)self + 1);
        *proxy = 0;
        *proxy = hmb(*(int*)self, 1u);
    }

    /// <summary>
    /// Stores the allocator pointer in the first slot and zeroes the int after it, which
    /// InitializeAgvStorage later fills.
    /// </summary>
    internal static unsafe std.agv* ConstructAgv(std.agv* self, std.agh* _Al_)
    {
        *(std.agh**)self = _Al_;
        int* proxy = ((int*)self + 1);
        *proxy = 0;
        return self;
    }

    internal static unsafe void InitializeAgyStorage(std.agy* self)
    {
        int* proxy = ((int*)self + 1);
        *proxy = 0;
        *proxy = hmd(*(int*)self, 1u);
    }

    internal static unsafe std.agy* ConstructAgy(std.agy* self, std.agj* _Al_)
    {
        *(std.agj**)self = _Al_;
        int* proxy = ((int*)self + 1);
        *proxy = 0;
        return self;
    }

    /// <summary>
    /// The key is 8 bytes at offset 0 and the string object at offset 8 is initialised by izb. The
    /// key is copied from *keyval, so keyval has to point at a valid value.
    /// </summary>
    internal static unsafe nd.CPair* ConstructNdPair(nd.CPair* self, long* keyval)
    {
        *(long*)self = *keyval;
        izb((ATL.dl*)((byte*)self + 8));
        return self;
    }

    internal static unsafe afg.CPair* ConstructAfgPair(afg.CPair* self, long keyval)
    {
        *(long*)self = keyval;
        izb((ATL.dl*)((byte*)self + 8));
        return self;
    }

    internal static unsafe std.agb** ForwardAgbPtrForStore(std.agb** _Arg) { std.agb** result = _Arg; return result; }

    /// <summary>
    /// Builds the copy in place at _Ptr from hpj(source) through jjd. The placement new returns
    /// _Ptr unchanged and allocates nothing, and the allocator argument is unused.
    /// </summary>
    internal static unsafe void CopyConstructAfq(std.agj* allocator, std.afq* _Ptr, std.afq* source)
    {
        jjd((std.afq*)@new(16u, VoidifyAfq(_Ptr)), hpj(source));
    }

    /// <summary>
    /// Writes the agb pointer held at source into the slot _Obj. The placement new returns the slot
    /// address unchanged, and 4 is the pointer size in this layout.
    /// </summary>
    internal static unsafe void StoreAgbPtr(std.agb** _Obj, std.agb** source)
    {
        *(std.agb**)@new(4u, VoidifyAgbPtr(AddressOfAgbPtr(_Obj))) = *(std.agb**)ForwardAgbPtrForStore(source);
    }

    internal static unsafe std.agb** ForwardAgbPtrArgument(std.agb** _Arg) { std.agb** result = _Arg; return result; }

    internal static unsafe std.afz** ForwardAfzPtrForStore(std.afz** _Arg) { std.afz** result = _Arg; return result; }

    internal static unsafe void CopyConstructAfs(std.agh* allocator, std.afs* _Ptr, std.afs* source)
    {
        jje((std.afs*)@new(8u, VoidifyAfs(_Ptr)), hpo(source));
    }

    internal static unsafe void StoreAfzPtr(std.afz** _Obj, std.afz** source)
    {
        *(std.afz**)@new(4u, hqc(hqb(_Obj))) = *(std.afz**)ForwardAfzPtrForStore(source);
    }

    internal static unsafe std.afz** ForwardAfzPtrArgument(std.afz** _Arg) { std.afz** result = _Arg; return result; }

    /// <summary>
    /// Hands hhw(self), the int read through jit(self) and the value to hrs, and returns the afz
    /// pointer that hrs yields.
    /// </summary>
    internal static unsafe std.afz* EmplaceAfsInAem(std.aem* self, std.afs* value)
    {
        std.afz* result = hrs(hhw(self), *(int*)jit(self), ForwardAfs(value));
        return result;
    }

    /// <summary>
    /// Same shape as EmplaceAfsInAen's counterpart: hia(self), the int at jiv(self) and the value
    /// go to hru.
    /// </summary>
    internal static unsafe std.agb* EmplaceAfqInAen(std.aen* self, std.afq* value)
    {
        std.agb* result = hru(hia(self), *(int*)jiv(self), ForwardAfq(value));
        return result;
    }

    internal static unsafe void* VoidifyAfq(std.afq* _It) { void* result = (void*)_It; return result; }

    internal static unsafe void* VoidifyAfs(std.afs* _It) { void* result = (void*)_It; return result; }

    /// <summary>
    /// Constructs a 16-byte-free afs of 8 bytes in place at _Ptr from hnc(source) through hrv,
    /// without allocating.
    /// </summary>
    internal static unsafe void ConstructAfsFromAfu(std.agh* allocator, std.afs* _Ptr, std.afu* source)
    {
        hrv((std.afs*)@new(8u, VoidifyAfs(_Ptr)), hnc(source));
    }

    internal static unsafe std.afs* ForwardAfs(std.afs* _Arg) { std.afs* result = _Arg; return result; }

    internal static unsafe std.afq* ForwardAfq(std.afq* _Arg) { std.afq* result = _Arg; return result; }

    /// <summary>
    /// Constructs in place at _Ptr through hrn, passing the source object as it is.
    /// </summary>
    internal static unsafe void MoveConstructAfs(std.agh* allocator, std.afs* _Ptr, std.afs* source)
    {
        hrn((std.afs*)@new(8u, VoidifyAfs(_Ptr)), ForwardAfs(source));
    }

    internal static unsafe void MoveConstructAfq(std.agj* allocator, std.afq* _Ptr, std.afq* source)
    {
        hrm((std.afq*)@new(16u, VoidifyAfq(_Ptr)), ForwardAfq(source));
    }

    internal static unsafe ATL.dl* ForwardAtlString(ATL.dl* _Arg) { ATL.dl* result = _Arg; return result; }

    /// <summary>
    /// Placement form that returns _Where unchanged and ignores size, so every in-place
    /// construction here lands at the caller's address.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where, e.__clr_placement_new_t tag)
    {
        void* result = _Where;
        return result;
    }

    /// <summary>
    /// Matching placement delete; it does nothing because the placement new allocated nothing.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, e.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// The element count lives at offset 8, the same field AppendToPtrArray reads.
    /// </summary>
    internal static unsafe int GetPtrArraySize(CPtrArray* self)
    {
        int size = *(int*)((byte*)self + 8);
        return size;
    }

    /// <summary>
    /// Passes the current count as the index to jfq, so the new element lands right after the last
    /// one. With 3 elements it is stored at index 3 and 3 is returned.
    /// </summary>
    internal static unsafe int AppendToPtrArray(CPtrArray* self, void* newElement)
    {
        int index = *(int*)((byte*)self + 8);
        jfq(self, index, newElement);
        int result = index;
        return result;
    }

    /// <summary>
    /// A null position throws through AfxThrowInvalidArgException. The node's first pointer becomes
    /// the new position and the object pointer at offset 8 is returned, so repeated calls walk the
    /// list forward until the position comes back null.
    /// </summary>
    internal static unsafe CObject* GetNextObListObject(CObList* self, __POSITION** rPosition)
    {
        CObList.CNode* node = *(CObList.CNode**)rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }

        *rPosition = *(__POSITION**)node;
        CObject* result = *(CObject**)((byte*)node + 8);
        return result;
    }

    /// <summary>
    /// Combines both 32-bit halves of the key. For key 0x0000000500000007 the result is hww(7) ^
    /// hww(5). The right shift keeps the sign, so a negative key gives an upper half of all ones.
    /// </summary>
    internal static uint HashInt64Key(long key)
    {
        uint hash = hww((uint)(key & 4294967295L)) ^ hww((uint)(key >> 32));
        return hash;
    }

    internal static unsafe void SetScanUserId(CScanUser* self, long lUserID)
    {
        *(long*)((byte*)self + 8) = lUserID;
    }

    /// <summary>
    /// Copies strUsername into the string object at offset 20 through iyz.
    /// </summary>
    internal static unsafe void SetScanUserName(CScanUser* self, ATL.dl* strUsername)
    {
        iyz((ATL.dl*)((byte*)self + 20), strUsername);
    }

    internal static unsafe void SetKeyDataSetSilent(CKeyDataSetServices* self, int bSilent)
    {
        *(int*)((byte*)self + 112) = bSilent;
    }

    internal static unsafe int GetKeyDataSetSilent(CKeyDataSetServices* self)
    {
        int silent = *(int*)((byte*)self + 112);
        return silent;
    }

    internal static unsafe void SetChangePassword(CCommunicationManager* self, int bChangePassword)
    {
        *(int*)((byte*)self + 152) = bChangePassword;
    }

    internal static unsafe void RemoveAllDatasets(CDatasetMap* self)
    {
        hxe((nh*)self);
    }

    /// <summary>
    /// If the pointer slot at offset 104 is zero, GetConfigurationManager fills it; otherwise hvw
    /// runs. The status that is tested afterwards comes from hvt.
    /// </summary>
    internal static unsafe int InitializeKeyDataSetServices(CKeyDataSetServices* self, ATL.dl* username, ATL.dl* password, long institutionID, ATL.dl* domain, ATL.dl* serverAddress)
    {
        int status = 0;
        if (*(int*)((byte*)self + 104) == 0)
        {
            status = GetConfigurationManager((CConfigurationManager**)((byte*)self + 104));
        }
        else
        {
            status = hvw(self);
        }

        status = hvt(self);
        // The fields are stored only when hvt did not fail and jcm reports false for both username
        // and serverAddress; password and domain are not tested. In any other case nothing is
        // stored and the negative failure status is returned.
        if (status >= 0 && !jcm((ATL.jr*)username) && !jcm((ATL.jr*)serverAddress))
        {
            iyz((ATL.dl*)((byte*)self + 48), username);
            iyz((ATL.dl*)((byte*)self + 52), password);
            *(long*)((byte*)self + 56) = institutionID;
            iyz((ATL.dl*)((byte*)self + 64), domain);
            iyz((ATL.dl*)((byte*)self + 68), serverAddress);
        }
        else
        {
            status = -2147467259;
        }

        int result = status;
        return result;
    }

    /// <summary>
    /// Calls hvs, then SendMessageTimeoutW with resource string 213 from the resource manager. The
    /// method returns 0 regardless of what those calls do.
    /// </summary>
    internal static unsafe int BroadcastKeyDataSetUpdate(CKeyDataSetServices* self)
    {
        int result;
        int status = 0;
        hvs(self);
        SendMessageTimeoutW(jbs(GetResourceManager(), 213u));
        result = status;
        return result;
    }

    internal static unsafe int RefreshKeyDataSets(CKeyDataSetServices* self)
    {
        int result = hvt(self);
        return result;
    }

    /// <summary>
    /// Removes the file whose path hvu returns, then rebuilds through hvw and returns its status.
    /// The result of _wremove is not checked, so the rebuild runs even if there was no file.
    /// </summary>
    internal static unsafe int RebuildKeyDataSetCache(CKeyDataSetServices* self)
    {
        _wremove(hvu(self));
        int result = hvw(self);
        return result;
    }

    /// <summary>
    /// Returns 1 when the map at offset 76 has a non-zero count and 0 when it is empty.
    /// </summary>
    internal static unsafe int HasKeyDataSets(CKeyDataSetServices* self)
    {
        int hasEntries;
        if (GetMapCount((nh*)((byte*)self + 76)) != 0)
        {
            hasEntries = 1;
        }
        else
        {
            hasEntries = 0;
        }

        int result = hasEntries;
        return result;
    }

    internal static unsafe void RemoveAllKeywordTypes(ais* self)
    {
        jfr((CPtrArray*)self);
    }

    /// <summary>
    /// Writes the fields at fixed offsets: mode at 0, username at 4, password at 8, institution at
    /// 16, domain at 24, flags at 28, key-type list pointer at 36 and its entry count at 40. Only
    /// the list pointer is stored, not a copy of the array.
    /// </summary>
    internal static unsafe void InitializeUploadSettings(CKeyDataSetServices* self, char* szUsername, char* szPassword, long lInstitution, char* szDomain, int nMode, IScheduleItem.UPLOADFLAGS flags, long* plKeyTypeList, int lKeyTypeEntries)
    {
        *(int*)self = nMode;
        iyz((ATL.dl*)((byte*)self + 4), szUsername);
        iyz((ATL.dl*)((byte*)self + 8), szPassword);
        *(long*)((byte*)self + 16) = lInstitution;
        iyz((ATL.dl*)((byte*)self + 24), szDomain);
        *(int*)((byte*)self + 28) = (int)flags;
        *(long**)((byte*)self + 36) = plKeyTypeList;
        *(int*)((byte*)self + 40) = lKeyTypeEntries;
    }

    internal static unsafe CRuntimeClass* GetThisRuntimeClass()
    {
        CRuntimeClass* runtimeClass = jdb();
        return runtimeClass;
    }

    /// <summary>
    /// Reads an object from the archive with jdg, passing the runtime class that hwk returns, and
    /// stores it in *pOb. The archive is returned so reads can be chained.
    /// </summary>
    internal static unsafe CArchive* ReadDatasetMapFromArchive(CArchive* ar, CDatasetMap** pOb)
    {
        *pOb = (CDatasetMap*)jdg(ar, hwk());
        CArchive* result = ar;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetImportDatasetDlgMessageMap(CImportDatasetDlg* self)
    {
        AFX_MSGMAP* messageMap = hwp();
        return messageMap;
    }

    /// <summary>
    /// Runs gev first, then binds control 1307 to the combo box at offset 176, three text fields
    /// and a check box. The strings bound to 1260 and 1261 are limited to one character by
    /// DDV_MaxChars.
    /// </summary>
    internal static unsafe void ImportDatasetDlgDoDataExchange(CImportDatasetDlg* self, CDataExchange* pDX)
    {
        gev((CWnd*)self, pDX);
        DDX_Control(pDX, 1307, (CWnd*)((byte*)self + 176));
        DDX_Text(pDX, 1262, (ATL.dl*)((byte*)self + 304));
        DDX_Text(pDX, 1260, (ATL.dl*)((byte*)self + 312));
        DDV_MaxChars(pDX, (ATL.dl*)((byte*)self + 312), 1);
        DDX_Text(pDX, 1261, (ATL.dl*)((byte*)self + 308));
        DDV_MaxChars(pDX, (ATL.dl*)((byte*)self + 308), 1);
        DDX_Check(pDX, 1264, (int*)((byte*)self + 316));
    }

    /// <summary>
    /// Proceeds only when jfa(self, 1) returns non-zero. The path in the string at offset 304 must
    /// name an existing file and a combo-box item must be selected; each failure shows a
    /// resource-string message box with style 16 and jew is not called. On success the value gff
    /// returns for the selection is stored at offset 320 before jew runs.
    /// </summary>
    internal static unsafe void ImportDatasetDlgOnOK(CImportDatasetDlg* self)
    {
        if (jfa((CWnd*)self, 1) != 0)
        {
            if (!System.IO.File.Exists(new string(izi((ATL.jr*)((byte*)self + 304)))))
            {
                jer(GetResourceManager(), geu((CWnd*)self), jbs(GetResourceManager(), 388u), jbs(GetResourceManager(), 104u), 16u);
            }
            else
            {
                int selection = gfb((CComboBox*)((byte*)self + 176));
                if (selection < 0)
                {
                    jer(GetResourceManager(), geu((CWnd*)self), jbs(GetResourceManager(), 389u), jbs(GetResourceManager(), 104u), 16u);
                }
                else
                {
                    *(int*)((byte*)self + 320) = gff((CComboBox*)((byte*)self + 176), selection);
                    jew((CDialog*)self);
                }
            }
        }
    }

    /// <summary>
    /// Returns the index that AppendToPtrArray assigns, which is the count before the append.
    /// </summary>
    internal static unsafe int AddKeywordType(ais* self, CKeywordType* newElement)
    {
        int index = AppendToPtrArray((CPtrArray*)self, (void*)newElement);
        return index;
    }

    /// <summary>
    /// Fetches the element at nIndex through hud and casts it back to a keyword type.
    /// </summary>
    internal static unsafe CKeywordType* GetKeywordTypeAt(ais* self, int nIndex)
    {
        CKeywordType* keywordType = (CKeywordType*)hud((CPtrArray*)self, nIndex);
        return keywordType;
    }

    /// <summary>
    /// Uses the same forward walk as GetNextObListObject, so *rPosition becomes null after the last
    /// keyword.
    /// </summary>
    internal static unsafe CDocumentKeyword* GetNextDocumentKeyword(aac* self, __POSITION** rPosition)
    {
        CDocumentKeyword* keyword = (CDocumentKeyword*)GetNextObListObject((CObList*)self, rPosition);
        return keyword;
    }

    /// <summary>
    /// The count is at offset 12; GetMapStartPosition tests the same field.
    /// </summary>
    internal static unsafe int GetMapCount(nh* self)
    {
        int count = *(int*)((byte*)self + 12);
        return count;
    }

    /// <summary>
    /// Writes the pointer straight into the value slot that hxh returns for key.
    /// </summary>
    internal static unsafe void SetMapEntry(nh* self, long key, CStringArray* newValue)
    {
        *(CStringArray**)hxh(self, key) = newValue;
    }

    /// <summary>
    /// Returns null for an empty map and the non-null marker -1 otherwise; the marker is not a real
    /// node address.
    /// </summary>
    internal static unsafe __POSITION* GetMapStartPosition(nh* self)
    {
        int start;
        if (*(int*)((byte*)self + 12) == 0)
        {
            start = 0;
        }
        else
        {
            start = -1;
        }

        __POSITION* position = (__POSITION*)start;
        return position;
    }

    /// <summary>
    /// A non-zero nCount with a null array throws. Pointers are transferred at most 536870911 at a
    /// time so that chunk * 4 stays within uint; for nCount 3 there is a single 12-byte call.
    /// elc(ar) decides whether every chunk goes to jbp or to ele.
    /// </summary>
    internal static unsafe void SerializeStringArrayPointers(CArchive* ar, CStringArray** pElements, int nCount)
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

            CStringArray** current = pElements;
            while (remaining > 0u)
            {
                uint chunk;
                if (remaining < 536870911u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911u;
                }

                jbp(ar, (void*)current, chunk * 4u);
                remaining = remaining - chunk;
                current = (CStringArray**)((byte*)current + (int)(chunk * 4u));
            }
        }
        else
        {
            uint remaining = (uint)nCount;

            CStringArray** current = pElements;
            while (remaining > 0u)
            {
                uint chunk;
                if (remaining < 536870911u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911u;
                }

                ele(ar, (void*)current, chunk * 4u);
                remaining = remaining - chunk;
                current = (CStringArray**)((byte*)current + (int)(chunk * 4u));
            }
        }
    }

    /// <summary>
    /// Any existing table at offset 4 is freed and its pointer nulled first. When bAllocNow is zero
    /// no table is allocated and only hashSize is recorded at offset 8.
    /// </summary>
    internal static unsafe void InitMapHashTable(nh* self, uint hashSize, int bAllocNow)
    {
        if (*(void**)((byte*)self + 4) != null)
        {
            jcf(*(void**)((byte*)self + 4));
            *(void**)((byte*)self + 4) = null;
        }

        if (bAllocNow != 0)
        {
            uint byteCount;
            // Sizes above 1073741823 would overflow hashSize * 4, so the request is raised to
            // uint.MaxValue instead. For example, 17 buckets ask for 68 bytes.
            if (hashSize <= 1073741823u)
            {
                byteCount = hashSize * 4u;
            }
            else
            {
                byteCount = uint.MaxValue;
            }

            nh.CAssoc** table = (nh.CAssoc**)jbd(byteCount);
            *(nh.CAssoc***)((byte*)self + 4) = table;
            int allocated;
            if (*(void**)((byte*)self + 4) != null)
            {
                allocated = 1;
            }
            else
            {
                allocated = 0;
            }

            // A null table throws; otherwise every bucket pointer is zeroed so the table starts
            // empty.
            if (allocated == 0)
            {
                AfxThrowInvalidArgException();
            }

            memset(*(void**)((byte*)self + 4), 0, hashSize * 4u);
        }

        *(int*)((byte*)self + 8) = (int)hashSize;
    }

    /// <summary>
    /// Unlike ConstructNdPair, only the 8-byte key is written here.
    /// </summary>
    internal static unsafe nh.CAssoc* ConstructNhAssoc(nh.CAssoc* self, long key)
    {
        ConstructNhPair((nh.CPair*)self, key);
        return self;
    }

    internal static unsafe nh.CPair* ConstructNhPair(nh.CPair* self, long keyval)
    {
        *(long*)self = keyval;
        return self;
    }

    internal static unsafe void* @new(uint size, void* _Where, j.__clr_placement_new_t tag)
    {
        void* result = _Where;
        return result;
    }

    internal static unsafe void delete(void* pointer, void* where, j.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// A zero _SourceSize succeeds at once, even with null pointers. A null destination sets errno
    /// 22 and fails without touching memory. A null source or a destination that is too small first
    /// clears the whole destination, then sets 22 or 34. For example, an 8-byte destination and a
    /// 12-byte source return 34 with 8 zero bytes written.
    /// </summary>
    internal static unsafe int CopyMemorySafe(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        int error;
        if (_SourceSize == 0u)
        {
            error = 0;
        }
        else if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            error = 22;
        }
        else if (_Source == null || _DestinationSize < _SourceSize)
        {
            memset(_Destination, 0, _DestinationSize);
            if (_Source == null)
            {
                *_errno() = 22;
                _invalid_parameter_noinfo();
                error = 22;
            }
            else if (_DestinationSize < _SourceSize)
            {
                *_errno() = 34;
                _invalid_parameter_noinfo();
                error = 34;
            }
            else
            {
                error = 22;
            }
        }
        else
        {
            memcpy(_Destination, _Source, _SourceSize);
            error = 0;
        }

        return error;
    }

    /// <summary>
    /// Uses the same order of checks as CopyMemorySafe, but a failure leaves the destination
    /// untouched. memmove handles overlapping ranges, which RemoveArrayElements needs when it
    /// shifts elements down.
    /// </summary>
    internal static unsafe int MoveMemorySafe(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
    {
        int error;
        if (_SourceSize == 0u)
        {
            error = 0;
        }
        else if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            error = 22;
        }
        else if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            error = 22;
        }
        else if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            error = 34;
        }
        else
        {
            memmove(_Destination, _Source, _SourceSize);
            error = 0;
        }

        return error;
    }

    /// <summary>
    /// The move is done by MoveMemorySafe, and its error code is passed to AfxCrtErrorCheck.
    /// </summary>
    internal static unsafe void CheckedMoveMemory(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        AfxCrtErrorCheck(MoveMemorySafe(_S1, _S1max, _S2, _N));
    }

    /// <summary>
    /// Offset 100 holds the option that CheckBatchDatabase tests first.
    /// </summary>
    internal static unsafe int GetCommandLineOption(CDSCommandLine* self)
    {
        int option = *(int*)((byte*)self + 100);
        return option;
    }

    internal static unsafe int GetBatchUploaderSilent(CBatchUploader* self)
    {
        int silent = *(int*)((byte*)self + 88);
        return silent;
    }

    internal static unsafe void SetBatchUploaderSilent(CBatchUploader* self, int bSilent)
    {
        *(int*)((byte*)self + 88) = bSilent;
    }

    /// <summary>
    /// Calls ftl before returning the buffer of the string at offset 76.
    /// </summary>
    internal static unsafe char* GetScanDocumentName(CScanDocument* self)
    {
        ftl(self);
        char* name = izi((ATL.jr*)((byte*)self + 76));
        return name;
    }

    internal static unsafe char* GetBatchName(CScanBatch* self)
    {
        char* name = izi((ATL.jr*)((byte*)self + 64));
        return name;
    }

    /// <summary>
    /// Counts the document list at offset 68 through fkj.
    /// </summary>
    internal static unsafe int GetBatchDocumentCount(CScanBatch* self)
    {
        int count = fkj((CObList*)((byte*)self + 68));
        return count;
    }

    internal static unsafe char* GetBatchDatabaseId(CScanBatch* self)
    {
        char* databaseId = izi((ATL.jr*)((byte*)self + 116));
        return databaseId;
    }

    internal static unsafe void ResetBatchFlag(CScanBatch* self)
    {
        *(int*)((byte*)self + 124) = 0;
    }

    internal static unsafe long GetBatchInstitution(CScanBatch* self)
    {
        long institution = *(long*)((byte*)self + 40);
        return institution;
    }

    internal static unsafe void SetBatchDeleteFlag(CScanBatch* self, int bDel)
    {
        *(int*)((byte*)self + 132) = bDel;
    }

    internal static unsafe int GetBatchDeleteFlag(CScanBatch* self)
    {
        int deleteFlag = *(int*)((byte*)self + 132);
        return deleteFlag;
    }

    /// <summary>
    /// Rejects the batch when fne is non-zero, when the institution at offset 40 differs from
    /// lInstitution, or when fqv is non-zero. Otherwise a non-zero frd requires
    /// UPLOADFLAG_NO_KEYTYPE_QUEUES and a zero fqu requires UPLOADFLAG_USE_KEYTYPE_QUEUES; lacking
    /// a required flag rejects.
    /// </summary>
    internal static unsafe int CheckBatchUploadable(CBatchUploader* self, CScanBatch* pBatch, long lInstitution, IScheduleItem.UPLOADFLAGS flags)
    {
        int status = 0;
        if (fne(pBatch) != 0)
        {
            status = -2147467259;
        }
        else if (GetBatchInstitution(pBatch) != lInstitution)
        {
            status = -2147467259;
        }
        else if (fqv(pBatch) != 0)
        {
            status = -2147467259;
        }
        else
        {
            if (frd(pBatch) != 0 && (flags & IScheduleItem.UPLOADFLAGS.UPLOADFLAG_NO_KEYTYPE_QUEUES) == 0)
            {
                status = -2147467259;
            }

            if (fqu(pBatch) == 0 && (flags & IScheduleItem.UPLOADFLAGS.UPLOADFLAG_USE_KEYTYPE_QUEUES) == 0)
            {
                status = -2147467259;
            }
        }

        int result = status;
        return result;
    }

    /// <summary>
    /// Searches the list in order for fmz(pBatch) and returns 0 on the first match. It returns the
    /// failure status when the value is absent or when lQueueEntries is 0 or negative. For example,
    /// with list {4, 9} and fmz 9 the match is found at index 1.
    /// </summary>
    internal static unsafe int CheckBatchQueue(CBatchUploader* self, CScanBatch* pBatch, long* plQueueList, int lQueueEntries)
    {
        int status = -2147467259;
        for (int index = 0; index < lQueueEntries; index++)
        {
            if (fmz(pBatch) == plQueueList[index])
            {
                status = 0;
                break;
            }
        }

        int result = status;
        return result;
    }

    /// <summary>
    /// Accepts when the command-line option is set, when either id is empty, when the ids match
    /// ignoring case, or when either id equals resource string 39. Any other pair is rejected.
    /// </summary>
    internal static unsafe int CheckBatchDatabase(CBatchUploader* self, CScanBatch* pBatch, char* szDatabaseID)
    {
        int status = -2147467259;
        if (GetCommandLineOption(GetDSCommandLine()) != 0)
        {
            status = 0;
        }
        else if (wcslen(GetBatchDatabaseId(pBatch)) == 0u)
        {
            status = 0;
        }
        else if (wcslen(szDatabaseID) == 0u)
        {
            status = 0;
        }
        else if (_wcsicmp(szDatabaseID, GetBatchDatabaseId(pBatch)) == 0)
        {
            status = 0;
        }
        else if (_wcsicmp(szDatabaseID, jbs(GetResourceManager(), 39u)) == 0 || _wcsicmp(GetBatchDatabaseId(pBatch), jbs(GetResourceManager(), 39u)) == 0)
        {
            status = 0;
        }

        int result = status;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BatchIteratorNotEqual(std.akh* self, std.akh* _Right)
    {
        int notEqual;
        // Defined as the negation of BatchIteratorEqual, so it also compares only the stored
        // addresses.
        if (!BatchIteratorEqual(self, _Right))
        {
            notEqual = 1;
        }
        else
        {
            notEqual = 0;
        }

        bool result = notEqual != 0;
        return result;
    }

    /// <summary>
    /// Moves the stored pointer forward by one 4-byte element.
    /// </summary>
    internal static unsafe std.akh* BatchIteratorIncrement(std.akh* self)
    {
        int current;
        current = *(int*)self;
        *(int*)self = current + 4;
        std.akh* result = self;
        return result;
    }

    /// <summary>
    /// Returns the raw element address the iterator holds.
    /// </summary>
    internal static unsafe CScanBatch** BatchIteratorDereference(std.akh* self)
    {
        CScanBatch** element = *(CScanBatch***)self;
        return element;
    }

    /// <summary>
    /// The end iterator wraps the pointer at offset 4, one past the last element; BatchVectorBegin
    /// uses the pointer at offset 0.
    /// </summary>
    internal static unsafe std.akh* BatchVectorEnd(std.akg* self, std.akh* iterator)
    {
        std.akk* data = (std.akk*)self;
        ConstructBatchIterator(iterator, *(CScanBatch***)((byte*)data + 4), (std._Container_base0*)IdentityVectorData(data));
        std.akh* result = iterator;
        return result;
    }

    internal static unsafe std.akh* BatchVectorBegin(std.akg* self, std.akh* iterator)
    {
        std.akk* data = (std.akk*)self;
        ConstructBatchIterator(iterator, *(CScanBatch***)data, (std._Container_base0*)IdentityVectorData(data));
        std.akh* result = iterator;
        return result;
    }

    /// <summary>
    /// Pushing back and emplacing both end up in EmplaceBackBatch.
    /// </summary>
    internal static unsafe void BatchVectorPushBack(std.akg* self, CScanBatch** _Val)
    {
        BatchVectorEmplaceBack(self, _Val);
    }

    internal static unsafe void BatchVectorEmplaceBack(std.akg* self, CScanBatch** value)
    {
        EmplaceBackBatch(self, ForwardBatchPtr(value));
    }

    internal static unsafe void BatchVectorDestroy(std.akg* self)
    {
        BatchVectorTidy(self);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BatchIteratorEqual(std.akh* self, std.akh* _Right)
    {
        // Compares only the stored element addresses; CompareBatchIteratorContainers does nothing.
        CompareBatchIteratorContainers(self, _Right);
        int equal;
        if (*(int*)self == *(int*)_Right)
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

    /// <summary>
    /// The offset counts elements, so _Off 3 moves 12 bytes and a negative value moves backward.
    /// VerifyBatchIteratorOffset does no checking.
    /// </summary>
    internal static unsafe std.akh* BatchIteratorAdvance(std.akh* self, int _Off)
    {
        VerifyBatchIteratorOffset(self, _Off);
        int current;
        current = *(int*)self;
        *(int*)self = current + _Off * 4;
        std.akh* result = self;
        return result;
    }

    internal static unsafe std.akh* ConstructBatchIterator(std.akh* self, CScanBatch** _Parg, std._Container_base0* _Pvector)
    {
        *(CScanBatch***)self = _Parg;
        fli((std._Iterator_base0*)self, (void*)_Pvector);
        return self;
    }

    /// <summary>
    /// Frees the whole capacity (end minus first elements) and then nulls all three pointers, so a
    /// second call does nothing. A vector whose first pointer is null is left as it is.
    /// </summary>
    internal static unsafe void BatchVectorTidy(std.akg* self)
    {
        std.aki* allocator = GetBatchVectorAllocator(self);
        std.akk* data = (std.akk*)self;
        CScanBatch*** first = (CScanBatch***)data;
        CScanBatch*** last = (CScanBatch***)((byte*)data + 4);
        CScanBatch*** end = (CScanBatch***)((byte*)data + 8);
        eot((std._Container_base0*)data);
        if (*first != null)
        {
            DestroyBatchRange(*first, *last, allocator);
            DeallocateBatchPointers(allocator, *first, (uint)(*end - *first));
            *first = null;
            *last = null;
            *end = null;
        }
    }

    internal static unsafe void CompareBatchIteratorContainers(std.akh* self, std.akh* _Right)
    {
    }

    internal static unsafe void VerifyBatchIteratorOffset(std.akh* self, int _Off)
    {
    }

    /// <summary>
    /// ConstructAllocator sets nothing, so the allocator shares the vector's address and the cast
    /// is all that is needed.
    /// </summary>
    internal static unsafe std.aki* GetBatchVectorAllocator(std.akg* self)
    {
        std.aki* allocator = GetAllocatorFromCompressedPair((std.akj*)self);
        return allocator;
    }

    /// <summary>
    /// Frees _Count pointers' worth of bytes through fcd, for example 8 pointers as 32 bytes.
    /// </summary>
    internal static unsafe void DeallocateBatchPointers(std.aki* self, CScanBatch** _Ptr, uint _Count)
    {
        fcd((void*)_Ptr, _Count * 4u);
    }

    internal static unsafe std.aki* GetAllocatorFromCompressedPair(std.akj* self)
    {
        std.aki* allocator = (std.aki*)self;
        return allocator;
    }

    /// <summary>
    /// Rejects a negative index or count, a range past the size at offset 8, and sums that overflow
    /// int. Elements are 8 bytes: with size 10, nIndex 2 and nCount 3, end is 5, so 5 elements (40
    /// bytes) move from index 5 down to index 2 and the size becomes 7. Nothing moves when the
    /// removed range reaches the last element.
    /// </summary>
    internal static unsafe void RemoveArrayElements(nb* self, int nIndex, int nCount)
    {
        int end = nIndex + nCount;
        if (nIndex < 0 || nCount < 0 || end > *(int*)((byte*)self + 8) || end < nIndex || end < nCount)
        {
            AfxThrowInvalidArgException();
        }

        int remaining = *(int*)((byte*)self + 8) - end;
        if (remaining != 0)
        {
            byte* elements = *(byte**)((byte*)self + 4);
            CheckedMoveMemory((void*)(elements + nIndex * 8), (uint)(remaining * 8), (void*)(elements + end * 8), (uint)(remaining * 8));
        }

        *(int*)((byte*)self + 8) = *(int*)((byte*)self + 8) - nCount;
    }

    internal static unsafe std.akk* IdentityVectorData(std.akk* _Val)
    {
        std.akk* result = _Val;
        return result;
    }

    internal static unsafe CScanBatch** ForwardBatchPtr(CScanBatch** _Arg)
    {
        CScanBatch** result = _Arg;
        return result;
    }

    /// <summary>
    /// When last differs from end there is spare capacity and the value is stored in place.
    /// Otherwise icv receives the current last position and the value, and its result is returned.
    /// </summary>
    internal static unsafe CScanBatch** EmplaceBackBatch(std.akg* self, CScanBatch** value)
    {
        CScanBatch** result;
        std.akk* data = (std.akk*)self;
        CScanBatch*** last = (CScanBatch***)((byte*)data + 4);
        if (*last != *(CScanBatch***)((byte*)data + 8))
        {
            result = EmplaceBackWithUnusedCapacity(self, ForwardBatchPtr(value));
        }
        else
        {
            result = icv(self, *last, ForwardBatchPtr(value));
        }

        return result;
    }

    internal static unsafe std.akj* ConstructAllocatorPair(std.akj* self, std._Zero_then_variadic_args_t tag)
    {
        ConstructAllocator((std.aki*)self);
        ConstructVectorData((std.akk*)self);
        return self;
    }

    /// <summary>
    /// Empty because the elements are plain pointers with nothing to destroy; only the buffer
    /// itself is freed by the callers.
    /// </summary>
    internal static unsafe void DestroyBatchRange(CScanBatch** _First, CScanBatch** _Last, std.aki* _Al)
    {
    }

    /// <summary>
    /// Zeroes first, last and end so the vector starts empty with no buffer.
    /// </summary>
    internal static unsafe std.akk* ConstructVectorData(std.akk* self)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = 0;
        *(int*)((byte*)self + 8) = 0;
        return self;
    }

    internal static unsafe std.aki* ConstructAllocator(std.aki* self)
    {
        return self;
    }

    /// <summary>
    /// Stores the value at last, advances last by one element and returns the slot that was
    /// written. OrphanBatchRange is empty.
    /// </summary>
    internal static unsafe CScanBatch** EmplaceBackWithUnusedCapacity(std.akg* self, CScanBatch** value)
    {
        std.akk* data = (std.akk*)self;
        CScanBatch*** last = (CScanBatch***)((byte*)data + 4);
        StoreBatchPtr(*last, ForwardBatchPtr(value));
        OrphanBatchRange(self, *last, *last);
        CScanBatch** inserted = *last;
        *last = *last + 1;
        CScanBatch** result = inserted;
        return result;
    }

    /// <summary>
    /// Counts above 1073741823 call eoq because count * 4 would overflow uint. For example, 10
    /// pointers need 40 bytes.
    /// </summary>
    internal static uint GetBatchAllocationSize(uint _Count)
    {
        uint byteCount;

        if (_Count > 1073741823u)
        {
            eoq();
        }

        byteCount = _Count * 4u;
        return byteCount;
    }

    internal static unsafe void OrphanBatchRange(std.akg* self, CScanBatch** first, CScanBatch** last)
    {
    }

    /// <summary>
    /// Frees the old buffer if there is one, then installs _Newvec with last and end taken from
    /// _Newsize and _Newcapacity. Size 5 and capacity 8 put last 20 bytes and end 32 bytes past
    /// _Newvec. Elements in the old buffer are not copied here.
    /// </summary>
    internal static unsafe void ChangeBatchArray(std.akg* self, CScanBatch** _Newvec, uint _Newsize, uint _Newcapacity)
    {
        std.aki* allocator = GetBatchVectorAllocator(self);
        std.akk* data = (std.akk*)self;
        CScanBatch*** first = (CScanBatch***)data;
        CScanBatch*** last = (CScanBatch***)((byte*)data + 4);
        CScanBatch*** end = (CScanBatch***)((byte*)data + 8);
        eot((std._Container_base0*)data);
        if (*first != null)
        {
            DestroyBatchRange(*first, *last, allocator);
            DeallocateBatchPointers(allocator, *first, (uint)(*end - *first));
        }

        *first = _Newvec;
        *(int*)last = (int)((byte*)_Newvec + (int)_Newsize * 4);
        *(int*)end = (int)((byte*)_Newvec + (int)_Newcapacity * 4);
    }

    /// <summary>
    /// Grows by half again, with a limit. Capacity 4 gives 6, so a request for 5 gets 6 and a
    /// request for 8 gets 8. If adding half would pass idb's maximum, the maximum is returned.
    /// </summary>
    internal static unsafe uint CalculateBatchGrowth(std.akg* self, uint _Newsize)
    {
        uint result;
        uint oldCapacity = GetBatchVectorCapacity(self);
        uint maximum = idb(self);
        if (oldCapacity > maximum - oldCapacity / 2u)
        {
            result = maximum;
        }
        else
        {
            uint geometric = oldCapacity + oldCapacity / 2u;
            if (geometric < _Newsize)
            {
                result = _Newsize;
            }
            else
            {
                result = geometric;
            }
        }

        return result;
    }

    /// <summary>
    /// The byte count comes from GetBatchAllocationSize, so an oversized count reaches eoq before
    /// fch allocates.
    /// </summary>
    internal static unsafe CScanBatch** AllocateBatchPointers(std.aki* self, uint _Count)
    {
        CScanBatch** result = (CScanBatch**)fch(GetBatchAllocationSize(_Count));
        return result;
    }

    internal static unsafe std.aki* GetBatchVectorAllocatorConst(std.akg* self)
    {
        std.aki* allocator = GetAllocatorFromCompressedPairConst((std.akj*)self);
        return allocator;
    }

    /// <summary>
    /// Uses a pointer difference, so the result is in elements rather than bytes.
    /// </summary>
    internal static unsafe uint GetBatchVectorCapacity(std.akg* self)
    {
        std.akk* data = (std.akk*)self;
        uint capacity = (uint)(*(CScanBatch***)((byte*)data + 8) - *(CScanBatch***)data);
        return capacity;
    }

    /// <summary>
    /// 1073741823 is the largest count whose 4-byte size still fits in uint.
    /// </summary>
    internal static unsafe uint GetAllocatorMaxSize(std.aki* allocator)
    {
        uint result = 1073741823u;
        return result;
    }

    internal static unsafe std.aki* GetAllocatorFromCompressedPairConst(std.akj* self)
    {
        std.aki* allocator = (std.aki*)self;
        return allocator;
    }

    /// <summary>
    /// Copies the pointer from source into the slot at _Obj through the placement new, which
    /// returns _Obj unchanged.
    /// </summary>
    internal static unsafe void StoreBatchPtr(CScanBatch** _Obj, CScanBatch** source)
    {
        *(CScanBatch**)@new(4u, VoidifyBatchPtr(AddressOfBatchPtr(_Obj))) = *ForwardBatchPtr(source);
    }

    internal static unsafe CScanBatch** UnfancyBatchPtr(CScanBatch** _Ptr)
    {
        CScanBatch** result = _Ptr;
        return result;
    }

    internal static unsafe void ConstructBatchPtr(std.aki* allocator, CScanBatch** _Ptr, CScanBatch** source)
    {
        *(CScanBatch**)@new(4u, VoidifyBatchPtr(_Ptr)) = *ForwardBatchPtr(source);
    }

    internal static unsafe CScanBatch** UnwrapBatchIterator(CScanBatch*** _It)
    {
        CScanBatch** result = *_It;
        return result;
    }

    /// <summary>
    /// Sets first equal to the current position so that a later DestroyUninitializedBackout covers
    /// an empty range, and returns the end of what was constructed.
    /// </summary>
    internal static unsafe CScanBatch** ReleaseUninitializedBackout(std.akm* self)
    {
        *(CScanBatch***)self = *(CScanBatch***)((byte*)self + 4);
        CScanBatch** result = *(CScanBatch***)((byte*)self + 4);
        return result;
    }

    /// <summary>
    /// Destroys the range from first to the current position, which is empty once Release has run.
    /// </summary>
    internal static unsafe void DestroyUninitializedBackout(std.akm* self)
    {
        DestroyBatchRange(*(CScanBatch***)self, *(CScanBatch***)((byte*)self + 4), *(std.aki**)((byte*)self + 8));
    }

    /// <summary>
    /// Starts with first and current both at _Dest, meaning nothing has been built yet, and keeps
    /// the allocator at offset 8.
    /// </summary>
    internal static unsafe std.akm* ConstructUninitializedBackout(std.akm* self, CScanBatch** _Dest, std.aki* _Al_)
    {
        *(CScanBatch***)self = _Dest;
        *(CScanBatch***)((byte*)self + 4) = _Dest;
        *(std.aki**)((byte*)self + 8) = _Al_;
        return self;
    }

    internal static unsafe CScanBatch** AddressOfBatchPtr(CScanBatch** _Val)
    {
        CScanBatch** result = _Val;
        return result;
    }

    internal static unsafe void* VoidifyBatchPtr(CScanBatch** _It)
    {
        void* result = (void*)_It;
        return result;
    }

    internal static unsafe CScanBatch** ForwardBatchPtrArgument(CScanBatch** _Arg)
    {
        CScanBatch** result = _Arg;
        return result;
    }
}
