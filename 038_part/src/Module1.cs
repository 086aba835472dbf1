/*
 * Reads and writes fields of native MFC-style objects (archives, object lists, windows, keywords,
 * scan documents, batches, managers) by fixed byte offsets, and wraps a few Win32, CRT and COM
 * calls. The date and time format getters fill fixed 200-character buffers inside the support
 * object the first time each one is read, then return the cached text. The batch manager
 * operations find the current batch pointer stored at manager offset 64 and check it with fqb
 * before passing work on to the batch overloads. Those overloads then find the current document at
 * batch offset 100 and check it with fry in the same way. The list walkers share one cursor rule:
 * a null position starts at the head, and the value -1 marks a finished walk.
 */
using System;
using Meldanix.DisconnectedScanning;
using Meldanix.DisconnectedScanning.DateFormatHelper;

internal partial class Module1
{
    /// <summary>
    /// Writes or reads nCount 64-bit values in chunks. elc(ar) picks the routine for the whole
    /// call: jbp when it returns non-zero, ele otherwise. With nCount of zero neither loop runs, so
    /// a null pElements is allowed in that case.
    /// </summary>
    internal static unsafe void SerializeLongElements(CArchive* ar, long* pElements, int nCount)
    {
        // A null buffer is rejected only when there are elements to move.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if (elc(ar) != 0)
        {
            uint remaining = (uint)nCount;
            long* data = pElements;
            while (remaining > 0u)
            {
                // The cap keeps the byte count within uint: 268435455 * 8 = 2147483640. For
                // example, 300000000 elements go as one chunk of 268435455 and a second of
                // 31564545, and the pointer moves forward by elements, not bytes.
                uint chunk = remaining < 268435455u ? remaining : 268435455u;
                jbp(ar, data, chunk * 8u);
                remaining -= chunk;
                data += chunk;
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            long* data = pElements;
            while (remaining > 0u)
            {
                uint chunk = remaining < 268435455u ? remaining : 268435455u;
                ele(ar, data, chunk * 8u);
                remaining -= chunk;
                data += chunk;
            }
        }
    }

    /// <summary>
    /// Forward, AddressOf, Voidify and Move return their argument unchanged. They exist only so the
    /// construction helpers below can pass pointers of the right type.
    /// </summary>
    internal static unsafe std.kj* Forward(std.kj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructCharPointer(char** _Obj, char** value)
    {
        *(char**)@new(4u, Voidify(AddressOf(_Obj)), default(d.__clr_placement_new_t)) = *Forward(value);
    }

    internal static unsafe char** AddressOf(char** _Val)
    {
        return _Val;
    }

    internal static unsafe void* Voidify(char** _It)
    {
        return _It;
    }

    internal static unsafe sbyte** AddressOf(sbyte** _Val)
    {
        return _Val;
    }

    internal static unsafe void* Voidify(sbyte** _It)
    {
        return _It;
    }

    internal static unsafe sbyte** Forward(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** Move(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Over-allocates by 35 bytes, then returns a 32-byte-aligned address inside the block. The
    /// address eor returned is stored in the pointer-sized slot just before it, so the original
    /// block can be found again from the aligned pointer.
    /// </summary>
    internal static unsafe void* AllocateAligned(uint _Bytes)
    {
        uint blockSize = _Bytes + 35u;
        // Unsigned wraparound check: _Bytes = 4294967290 gives blockSize 29, which is not greater
        // than _Bytes, so eoq is called.
        if (blockSize <= _Bytes)
        {
            eoq();
        }
        void* container = eor(blockSize);
        if (container == null)
        {
            _invalid_parameter_noinfo_noreturn();
        }
        // Example: container 0x1004 plus 35 gives 0x1027, and clearing the low five bits gives
        // 0x1020. That is 28 bytes past the start, which leaves room for the stored pointer at -1.
        void* aligned = (void*)(((nint)container + 35) & ~(nint)31);
        ((nint*)aligned)[-1] = (nint)container;
        return aligned;
    }

    /// <summary>
    /// Swaps in the new facet pointer, taken by reading *_New_val, and returns the one it replaced.
    /// </summary>
    internal static unsafe std._Facet_base* Exchange(std._Facet_base** _Val, void** _New_val)
    {
        std._Facet_base* oldValue = *_Val;
        *_Val = (std._Facet_base*)*_New_val;
        return oldValue;
    }

    /// <summary>
    /// Byte size of _Count UTF-16 characters. Counts above 2147483647 go to eoq first, because
    /// doubling them would not fit in uint. For example, 100 characters gives 200 bytes.
    /// </summary>
    internal static uint GetSizeOfChars(uint _Count)
    {
        if (_Count > 2147483647u)
        {
            eoq();
        }
        return _Count * 2u;
    }

    /// <summary>
    /// Stores the facet pointer in the pair's first pointer slot. The tag only selects this
    /// overload.
    /// </summary>
    internal static unsafe std.np* ConstructFacetPair(std.np* pair, std._Zero_then_variadic_args_t tag, std._Facet_base** value)
    {
        *(std._Facet_base**)pair = *Forward(value);
        return pair;
    }

    internal static unsafe char** Forward(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Facet_base** Forward(std._Facet_base** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement form: no memory is allocated, and the given address is returned so the caller
    /// constructs in place.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where, d.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The separator character is held at byte 304 of the format object.
    /// </summary>
    internal static unsafe char GetSeparator(DateFormat* format)
    {
        return *(char*)((byte*)format + 304);
    }

    internal static unsafe LANGUAGETYPE GetLanguage(CResourceManager* manager)
    {
        return (LANGUAGETYPE)(*(int*)((byte*)manager + 1092));
    }

    /// <summary>
    /// Each format getter owns one 200-character buffer (400 bytes) inside the support object:
    /// offsets 4, 404, 804, 1204, 1604, 2004 and 3204. The buffers are spaced exactly one buffer
    /// apart, so they do not overlap.
    /// </summary>
    internal static unsafe char* GetShortDateTimeFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 1604);
        // An empty string means the buffer has not been filled yet. The fhs call runs only on the
        // first read, or again if the text it wrote was empty. Short variants pass 1 as the last
        // argument and long variants pass 5.
        if (wcslen(buffer) == 0u)
        {
            fhs(fgq(support), buffer, 200u, 1);
        }
        return buffer;
    }

    internal static unsafe char* GetLongDateTimeFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 2004);
        if (wcslen(buffer) == 0u)
        {
            fhs(fgq(support), buffer, 200u, 5);
        }
        return buffer;
    }

    /// <summary>
    /// Date-only formats come from fhq and time-only formats from fhr. Each follows the same
    /// fill-once-when-empty pattern with the same 200-character limit.
    /// </summary>
    internal static unsafe char* GetShortDateFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 4);
        if (wcslen(buffer) == 0u)
        {
            fhq(fgq(support), buffer, 200u, 1);
        }
        return buffer;
    }

    internal static unsafe char* GetShortTimeFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 404);
        if (wcslen(buffer) == 0u)
        {
            fhr(fgq(support), buffer, 200u, 1);
        }
        return buffer;
    }

    internal static unsafe char* GetLongDateFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 804);
        if (wcslen(buffer) == 0u)
        {
            fhq(fgq(support), buffer, 200u, 5);
        }
        return buffer;
    }

    internal static unsafe char* GetLongTimeFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 1204);
        if (wcslen(buffer) == 0u)
        {
            fhr(fgq(support), buffer, 200u, 5);
        }
        return buffer;
    }

    /// <summary>
    /// The storage format uses fht with no short or long selector, and is cached at offset 3204.
    /// </summary>
    internal static unsafe char* GetStorageFormat(CInternationalSupport* support)
    {
        char* buffer = (char*)((byte*)support + 3204);
        if (wcslen(buffer) == 0u)
        {
            fht(fgq(support), buffer, 200u);
        }
        return buffer;
    }

    /// <summary>
    /// Copies the native string into a managed string and parses it as a date with
    /// DSDateFormatting.ParseFromStorage. It then passes the OLE Automation value from
    /// DateTime.ToOADate to emz, which receives result, and returns result so calls can be chained.
    /// </summary>
    internal static unsafe ATL.COleDateTime* ParseStorageDate(CInternationalSupport* support, ATL.COleDateTime* result, ATL.dl* dateString)
    {
        DateTime parsed = DSDateFormatting.ParseFromStorage(new string(izi((ATL.jr*)dateString)), DateOrTime.Date);
        emz(result, parsed.ToOADate());
        return result;
    }

    /// <summary>
    /// Reads the separator from the DateFormat object that fgq returns for this support object.
    /// </summary>
    internal static unsafe char GetDateSeparator(CInternationalSupport* support)
    {
        return GetSeparator(fgq(support));
    }

    /// <summary>
    /// Counts how many times ch appears in szStr. For example, "12/31/99" with '/' gives 2, and an
    /// empty string gives 0. The format argument is not read.
    /// </summary>
    internal static unsafe int CountChar(DateFormat* format, char* szStr, char ch)
    {
        int count = 0;
        // wcslen runs again on every pass, so the cost grows with the square of the string length.
        for (uint index = 0u; index < wcslen(szStr); index++)
        {
            if (szStr[index] == ch)
            {
                count++;
            }
        }
        return count;
    }

    internal static unsafe void* @new(uint size, void* _Where, g.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Matching placement delete. Nothing was allocated, so there is nothing to free.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, g.__clr_placement_new_t A_2)
    {
    }

    internal static unsafe int CopyFile(char* lpExistingFileName, char* lpNewFileName, int bFailIfExists)
    {
        return CopyFileW(lpExistingFileName, lpNewFileName, bFailIfExists);
    }

    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// Forwards to labs, because long and int have the same width here.
    /// </summary>
    internal static int abs(int _X)
    {
        return labs(_X);
    }

    internal static unsafe long GetTime(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Registers pNewClass through AfxClassInit and returns the init object unchanged, so it can be
    /// used in a static initializer.
    /// </summary>
    internal static unsafe AFX_CLASSINIT* ConstructClassInit(AFX_CLASSINIT* classInit, CRuntimeClass* pNewClass)
    {
        AfxClassInit(pNewClass);
        return classInit;
    }

    /// <summary>
    /// Zeroes the 64-bit time value that a CTime holds in its first eight bytes.
    /// </summary>
    internal static unsafe ATL.CTime* InitTime(ATL.CTime* time)
    {
        *(long*)time = 0L;
        return time;
    }

    internal static unsafe int GetArraySize(CObArray* array)
    {
        return *(int*)((byte*)array + 8);
    }

    internal static unsafe int GetListCount(CObList* list)
    {
        return *(int*)((byte*)list + 12);
    }

    internal static unsafe __POSITION* GetHeadPosition(CObList* list)
    {
        return *(__POSITION**)((byte*)list + 4);
    }

    internal static unsafe __POSITION* GetTailPosition(CObList* list)
    {
        return *(__POSITION**)((byte*)list + 8);
    }

    /// <summary>
    /// List nodes hold the next pointer at offset 0, the previous pointer at 4 and the object
    /// pointer at 8. A null position throws before any read.
    /// </summary>
    internal static unsafe CObject** GetNext(CObList* list, __POSITION** rPosition)
    {
        CObList.CNode* node = (CObList.CNode*)*rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = *(__POSITION**)node;
        return (CObject**)((byte*)node + 8);
    }

    /// <summary>
    /// Same as GetNext, but follows the previous link at offset 4, so a walk from the tail ends
    /// with null at the head.
    /// </summary>
    internal static unsafe CObject** GetPrev(CObList* list, __POSITION** rPosition)
    {
        CObList.CNode* node = (CObList.CNode*)*rPosition;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        *rPosition = *(__POSITION**)((byte*)node + 4);
        return (CObject**)((byte*)node + 8);
    }

    /// <summary>
    /// Reads the slot without moving any cursor. A null position throws.
    /// </summary>
    internal static unsafe CObject** GetAt(CObList* list, __POSITION* position)
    {
        CObList.CNode* node = (CObList.CNode*)position;
        if (node == null)
        {
            AfxThrowInvalidArgException();
        }
        return (CObject**)((byte*)node + 8);
    }

    internal static unsafe void DeleteException(CException* exception)
    {
        ekw((CObject*)exception);
    }

    /// <summary>
    /// Tests bit 0 of the mode word at offset 24 and turns any set bit into exactly 1.
    /// </summary>
    internal static unsafe int IsLoading(CArchive* archive)
    {
        return (*(int*)((byte*)archive + 24) & 1) != 0 ? 1 : 0;
    }

    /// <summary>
    /// Offset 64 is shared. SetLoadParams writes its grow-by value to the same slot that holds the
    /// block size here, so whichever setter runs last wins.
    /// </summary>
    internal static unsafe void SetStoreParams(CArchive* archive, uint nHashSize, uint nBlockSize)
    {
        *(uint*)((byte*)archive + 68) = nHashSize;
        *(uint*)((byte*)archive + 64) = nBlockSize;
    }

    internal static unsafe void SetLoadParams(CArchive* archive, uint nGrowBy)
    {
        *(uint*)((byte*)archive + 64) = nGrowBy;
    }

    internal static unsafe void* GetPlexData(CPlex* plex)
    {
        return (byte*)plex + 8;
    }

    /// <summary>
    /// Sends the message to the window handle stored at offset 32 of the window object, and returns
    /// the result of SendMessageW.
    /// </summary>
    internal static unsafe int SendWindowMessage(CWnd* window, uint message, uint wParam, int lParam)
    {
        return SendMessage(*(HWND__**)((byte*)window + 32), message, wParam, lParam);
    }

    internal static unsafe int ForwardWindowMessage(CWnd* window, uint message, uint wParam, int lParam)
    {
        return SendWindowMessage(window, message, wParam, lParam);
    }

    /// <summary>
    /// Posts instead of sending, so it returns once the message is queued, without waiting for the
    /// window to handle it.
    /// </summary>
    internal static unsafe int PostWindowMessage(CWnd* window, uint message, uint wParam, int lParam)
    {
        return PostMessageW(*(HWND__**)((byte*)window + 32), message, wParam, lParam);
    }

    internal static unsafe void AdoptIterator(std._Iterator_base0* iterator, void* A_0)
    {
    }

    internal static unsafe long GetKeywordTypeNumber(CDocumentKeyword* keyword)
    {
        return *(long*)((byte*)keyword + 32);
    }

    /// <summary>
    /// Assigns the new text to the string at offset 8 with iyz, then calls jch on that same string.
    /// </summary>
    internal static unsafe void SetKeywordValue(CDocumentKeyword* keyword, ATL.dl* szKeyvalue)
    {
        iyz((ATL.dl*)((byte*)keyword + 8), szKeyvalue);
        jch((ATL.dl*)((byte*)keyword + 8));
    }

    internal static unsafe int GetKeywordType(CDocumentKeyword* keyword)
    {
        return *(int*)((byte*)keyword + 12);
    }

    internal static unsafe long GetKeywordFormat(CDocumentKeyword* keyword)
    {
        return *(long*)((byte*)keyword + 16);
    }

    internal static unsafe void SetKeywordFormat(CDocumentKeyword* keyword, long lFormat)
    {
        *(long*)((byte*)keyword + 16) = lFormat;
    }

    internal static unsafe long GetKeyset(CDocumentKeyword* keyword)
    {
        return *(long*)((byte*)keyword + 24);
    }

    internal static unsafe void SetKeyset(CDocumentKeyword* keyword, long lKeyset)
    {
        *(long*)((byte*)keyword + 24) = lKeyset;
    }

    internal static unsafe zw* GetRecordKeywords(CRecordInstance* record)
    {
        return (zw*)((byte*)record + 4);
    }

    internal static unsafe long GetRecordInstanceId(CRecordInstance* record)
    {
        return *(long*)((byte*)record + 40);
    }

    /// <summary>
    /// Case-insensitive ordering: true only when jcl finds left sorting before right, so equal
    /// strings give false both ways.
    /// </summary>
    internal static unsafe bool IsLess(CaseInsensitiveLess* comparer, ATL.dl* left, ATL.dl* right)
    {
        return jcl(left, izi((ATL.jr*)right)) < 0;
    }

    internal static unsafe long GetITNum(CScanDocument* document)
    {
        return *(long*)((byte*)document + 8);
    }

    internal static unsafe void SetITNum(CScanDocument* document, long lITNum)
    {
        *(long*)((byte*)document + 8) = lITNum;
    }

    internal static unsafe long GetDocNum(CScanDocument* document)
    {
        return *(long*)((byte*)document + 16);
    }

    /// <summary>
    /// Counts the page list at offset 92, the same list GetNextPage walks.
    /// </summary>
    internal static unsafe int GetPageCount(CScanDocument* document)
    {
        return GetListCount((CObList*)((byte*)document + 92));
    }

    /// <summary>
    /// A document whose value at offset 8 is zero cannot take another status. For example,
    /// SetStatus(doc, 3) with that value at 0 stores 1, while a non-zero value stores 3.
    /// </summary>
    internal static unsafe void SetStatus(CScanDocument* document, int lStatus)
    {
        if (*(long*)((byte*)document + 8) != 0L)
        {
            *(int*)((byte*)document + 24) = lStatus;
        }
        else
        {
            *(int*)((byte*)document + 24) = 1;
        }
    }

    internal static unsafe int GetStatus(CScanDocument* document)
    {
        return *(int*)((byte*)document + 24);
    }

    internal static unsafe long GetDocTypeNumber(CScanDocument* document)
    {
        return *(long*)((byte*)document + 32);
    }

    internal static unsafe long GetInstanceNumber(CScanDocument* document)
    {
        return *(long*)((byte*)document + 40);
    }

    internal static unsafe void SetUploaded(CScanDocument* document, int lUploaded)
    {
        *(int*)((byte*)document + 48) = lUploaded;
    }

    /// <summary>
    /// Only positive stored values count as uploaded. Zero and negative values give 0.
    /// </summary>
    internal static unsafe int IsUploaded(CScanDocument* document)
    {
        return *(int*)((byte*)document + 48) > 0 ? 1 : 0;
    }

    internal static unsafe int IsMarked(CScanDocument* document)
    {
        return *(int*)((byte*)document + 52) > 0 ? 1 : 0;
    }

    /// <summary>
    /// Handle and appended flag are always written together. ResetDocumentUpload clears both, along
    /// with the uploaded flag.
    /// </summary>
    internal static unsafe void SetUploadHandle(CScanDocument* document, long lHandle, int bAppended)
    {
        *(long*)((byte*)document + 56) = lHandle;
        *(int*)((byte*)document + 72) = bAppended;
    }

    internal static unsafe long GetUploadHandle(CScanDocument* document)
    {
        return *(long*)((byte*)document + 56);
    }

    internal static unsafe int IsAppended(CScanDocument* document)
    {
        return *(int*)((byte*)document + 72);
    }

    internal static unsafe long GetOriginalHandle(CScanDocument* document)
    {
        return *(long*)((byte*)document + 64);
    }

    /// <summary>
    /// Returns the list at offset 120 as it is. GetAllKeywords returns a different list, at offset
    /// 148, after calling fsw.
    /// </summary>
    internal static unsafe zw* GetKeywords(CScanDocument* document)
    {
        return (zw*)((byte*)document + 120);
    }

    internal static unsafe zx* GetRecords(CScanDocument* document)
    {
        return (zx*)((byte*)document + 176);
    }

    internal static unsafe void SetDocNum(CScanDocument* document, long lDocNum)
    {
        *(long*)((byte*)document + 16) = lDocNum;
    }

    internal static unsafe long GetBatchNum(CScanBatch* batch)
    {
        return *(long*)((byte*)batch + 8);
    }

    internal static unsafe char* GetBatchFolder(CScanBatch* batch)
    {
        return izi((ATL.jr*)((byte*)batch + 112));
    }

    internal static unsafe long GetQueueNum(CScanBatch* batch)
    {
        return *(long*)((byte*)batch + 16);
    }

    internal static unsafe void SetBatchName(CScanBatch* batch, char* szBatchName)
    {
        iyz((ATL.dl*)((byte*)batch + 64), szBatchName);
    }

    internal static unsafe char* GetUser(CScanBatch* batch)
    {
        return izi((ATL.jr*)((byte*)batch + 120));
    }

    internal static unsafe void SetUser(CScanBatch* batch, char* szUser)
    {
        iyz((ATL.dl*)((byte*)batch + 120), szUser);
    }

    /// <summary>
    /// Only sets the lock flag to 1. No helper here clears it.
    /// </summary>
    internal static unsafe void SetLocked(CScanBatch* batch)
    {
        *(int*)((byte*)batch + 124) = 1;
    }

    internal static unsafe int IsLocked(CScanBatch* batch)
    {
        return *(int*)((byte*)batch + 124);
    }

    internal static unsafe void SetBatchId(CScanBatch* batch, long lBatchID)
    {
        *(long*)((byte*)batch + 24) = lBatchID;
    }

    internal static unsafe long GetBatchId(CScanBatch* batch)
    {
        return *(long*)((byte*)batch + 24);
    }

    internal static unsafe void SetInstance(CScanBatch* batch, long lInst)
    {
        *(long*)((byte*)batch + 40) = lInst;
    }

    internal static unsafe int IsSelected(CScanBatch* batch)
    {
        return *(int*)((byte*)batch + 128);
    }

    internal static unsafe void SetSelected(CScanBatch* batch, int bSet)
    {
        *(int*)((byte*)batch + 128) = bSet;
    }

    internal static unsafe void SetBatchNum(CScanBatch* batch, long lBatchNum)
    {
        *(long*)((byte*)batch + 8) = lBatchNum;
    }

    internal static unsafe void SetQueueNum(CScanBatch* batch, long lQueueNum)
    {
        *(long*)((byte*)batch + 16) = lQueueNum;
    }

    internal static unsafe void SetDatabaseId(CScanBatch* batch, char* szDatabaseID)
    {
        iyz((ATL.dl*)((byte*)batch + 116), szDatabaseID);
    }

    internal static unsafe int GetBatchCount(CBatchManager* manager)
    {
        return *(int*)((byte*)manager + 88);
    }

    internal static unsafe CScanUser* GetCurrentUser(CScanUserManager* manager)
    {
        return *(CScanUser**)((byte*)manager + 32);
    }

    internal static unsafe CScanFileDesc* GetFileDescription(CScanQueue* queue)
    {
        return (CScanFileDesc*)((byte*)queue + 20);
    }

    internal static unsafe int GetUploadOption(CConfigurationManager* configuration)
    {
        return *(int*)((byte*)configuration + 252);
    }

    internal static unsafe int GetScanOption(CConfigurationManager* configuration)
    {
        return *(int*)((byte*)configuration + 284);
    }

    /// <summary>
    /// Treats any negative value as failure and passes it to _com_issue_error. Zero and positive
    /// values, including 1, return quietly.
    /// </summary>
    internal static void CheckHResult(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    /// <summary>
    /// Shares the source's string data by copying its pointer, then adds a reference so both
    /// wrappers hold one.
    /// </summary>
    internal static unsafe _bstr_t* AssignBstr(_bstr_t* target, _bstr_t* s)
    {
        *(void**)target = *(void**)s;
        AddRefBstr(target);
        return target;
    }

    /// <summary>
    /// A null data pointer is left alone, so an empty wrapper can be assigned without calling foa.
    /// </summary>
    internal static unsafe void AddRefBstr(_bstr_t* bstr)
    {
        if (*(void**)bstr != null)
        {
            foa(*(_bstr_t.Data_t**)bstr);
        }
    }

    /// <summary>
    /// VariantInit must come first because VariantCopy clears its destination, and clearing
    /// uninitialized memory would read garbage. A failed copy throws through CheckHResult.
    /// </summary>
    internal static unsafe _variant_t* CopyVariant(_variant_t* target, _variant_t* varSrc)
    {
        VariantInit((tagVARIANT*)target);
        CheckHResult(VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc));
        return target;
    }

    internal static unsafe CRuntimeClass* GetBatchManagerRuntimeClass()
    {
        return jcw();
    }

    /// <summary>
    /// Reads an object from the archive against the class that foi returns, then stores it, cast,
    /// into *pOb. Returns the archive so reads can be chained.
    /// </summary>
    internal static unsafe CArchive* ReadObject(CArchive* ar, CBatchManager** pOb)
    {
        *pOb = (CBatchManager*)jdg(ar, foi());
        return ar;
    }

    /// <summary>
    /// Each Destroy chain only casts the list down to CObList and hands it to jdr.
    /// </summary>
    internal static unsafe void DestroyBatchList(zy* list)
    {
        DestroyBatchTypedList((zz*)list);
    }

    internal static unsafe void DestroyBatchTypedList(zz* list)
    {
        DestroyBatchObList((aaa*)list);
    }

    internal static unsafe void DestroyBatchObList(aaa* list)
    {
        jdr((CObList*)list);
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(CBatchManager* manager)
    {
        return fou();
    }

    /// <summary>
    /// Calls fpa only when the flag at offset 92 is non-zero.
    /// </summary>
    internal static unsafe void SaveIfModified(CBatchManager* manager)
    {
        if (*(int*)((byte*)manager + 92) != 0)
        {
            fpa(manager);
        }
    }

    /// <summary>
    /// Zeroes the three CTime values at offsets 0, 8 and 16 of the status.
    /// </summary>
    internal static unsafe CFileStatus* InitFileStatus(CFileStatus* status)
    {
        InitTime((ATL.CTime*)status);
        InitTime((ATL.CTime*)((byte*)status + 8));
        InitTime((ATL.CTime*)((byte*)status + 16));
        return status;
    }

    /// <summary>
    /// Succeeds only when a current batch is set at offset 64 and fqb accepts it with the manager's
    /// position slot at 32. Otherwise *ppCurrentBatch is left untouched and the negative code is
    /// returned.
    /// </summary>
    internal static unsafe int GetCurrentBatch(CBatchManager* manager, CScanBatch** ppCurrentBatch)
    {
        int hr = -2147221248;
        CScanBatch* current = *(CScanBatch**)((byte*)manager + 64);
        if (current != null && fqb(manager, current, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            *ppCurrentBatch = current;
            hr = 0;
        }
        return hr;
    }

    internal static unsafe void DestroyKeywordList(zw* list)
    {
        DestroyKeywordTypedList((aab*)list);
    }

    internal static unsafe void DestroyKeywordTypedList(aab* list)
    {
        DestroyKeywordObList((aac*)list);
    }

    internal static unsafe void DestroyKeywordObList(aac* list)
    {
        jdr((CObList*)list);
    }

    /// <summary>
    /// Replaces the current batch only after the same fqb check. A null or rejected token leaves
    /// the previous current batch in place.
    /// </summary>
    internal static unsafe int SetCurrentBatch(CBatchManager* manager, CScanBatch* pBatchToken)
    {
        int hr = -2147221247;
        if (pBatchToken != null && fqb(manager, pBatchToken, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            *(CScanBatch**)((byte*)manager + 64) = pBatchToken;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// The global critical section covers both adding the document and saving. The document is
    /// added with frp, passing 1 as the last argument.
    /// </summary>
    internal static unsafe int AddDocument(CBatchManager* manager, CScanDocument* pTemplate, int bSaveState)
    {
        int hr = -2147221248;
        EnterCriticalSection(GetCriticalSection());
        CScanBatch* current = *(CScanBatch**)((byte*)manager + 64);
        if (current != null && fqb(manager, current, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            hr = frp(current, pTemplate, 1);
        }
        // This save does not depend on the batch check, so fpa runs even when no document was
        // added.
        if (bSaveState != 0)
        {
            fpa(manager);
        }
        LeaveCriticalSection(GetCriticalSection());
        return hr;
    }

    /// <summary>
    /// Resolves the current batch, then calls the CScanBatch overload, which makes its own check
    /// with fry.
    /// </summary>
    internal static unsafe int SetCurrentDocument(CBatchManager* manager, CScanDocument* pDocToken)
    {
        int hr = -2147221248;
        CScanBatch* current = *(CScanBatch**)((byte*)manager + 64);
        if (current != null && fqb(manager, current, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            hr = SetCurrentDocument(current, pDocToken);
        }
        return hr;
    }

    internal static unsafe int GetNewFileName(CBatchManager* manager, char* szExtension, ATL.dl* szFileName)
    {
        int hr = -2147221248;
        CScanBatch* current = *(CScanBatch**)((byte*)manager + 64);
        if (current != null && fqb(manager, current, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            hr = GetNewFileName(current, szExtension, szFileName);
        }
        return hr;
    }

    /// <summary>
    /// Unlike AddDocument, saving happens only when a page could be added to a valid current batch.
    /// A null return means no valid current batch or document was found.
    /// </summary>
    internal static unsafe CDocumentPage* AddPage(CBatchManager* manager, ATL.dl* filePath, ATL.dl* originalFileName, int* lInsertAfter, int bSaveState)
    {
        CDocumentPage* page = null;
        EnterCriticalSection(GetCriticalSection());
        CScanBatch* current = *(CScanBatch**)((byte*)manager + 64);
        if (current != null && fqb(manager, current, (__POSITION**)((byte*)manager + 32)) != 0)
        {
            page = AddPage(current, filePath, originalFileName, lInsertAfter);
            if (bSaveState != 0)
            {
                fpa(manager);
            }
        }
        LeaveCriticalSection(GetCriticalSection());
        return page;
    }

    internal static unsafe int CloseCurrentBatch(CBatchManager* manager, int bSaveState)
    {
        return fpw(manager, *(CScanBatch**)((byte*)manager + 64), bSaveState, 0);
    }

    /// <summary>
    /// Closes the current batch without saving and lowers the count at offset 80 by one. It then
    /// calls fpa regardless of the result returned by fpw.
    /// </summary>
    internal static unsafe int ReleaseCurrentBatch(CBatchManager* manager)
    {
        int hr = fpw(manager, *(CScanBatch**)((byte*)manager + 64), 0, 0);
        *(long*)((byte*)manager + 80) -= 1L;
        fpa(manager);
        return hr;
    }

    /// <summary>
    /// fqb is given no position slot here, so the manager's stored position at offset 32 is not
    /// touched.
    /// </summary>
    internal static unsafe int ResetBatch(CBatchManager* manager, CScanBatch* pBatchToken, int bSaveState)
    {
        int hr = -2147221247;
        EnterCriticalSection(GetCriticalSection());
        if (fqb(manager, pBatchToken, null) != 0)
        {
            frb(pBatchToken);
            hr = 0;
            if (bSaveState != 0)
            {
                fpa(manager);
            }
        }
        LeaveCriticalSection(GetCriticalSection());
        return hr;
    }

    /// <summary>
    /// Clears the document's upload flag and handle under the lock, but only after the batch passes
    /// fqb. The document itself is not checked.
    /// </summary>
    internal static unsafe int ResetDocumentUploadState(CBatchManager* manager, CScanBatch* pBatchToken, CScanDocument* pDocToken, int bSaveState)
    {
        int hr = -2147221247;
        EnterCriticalSection(GetCriticalSection());
        if (fqb(manager, pBatchToken, null) != 0)
        {
            ResetDocumentUpload(pBatchToken, pDocToken);
            hr = 0;
            if (bSaveState != 0)
            {
                fpa(manager);
            }
        }
        LeaveCriticalSection(GetCriticalSection());
        return hr;
    }

    internal static unsafe CRuntimeClass* GetScanBatchRuntimeClass()
    {
        return jdb();
    }

    internal static unsafe CArchive* ReadObject(CArchive* ar, CScanBatch** pOb)
    {
        *pOb = (CScanBatch*)jdg(ar, fqh());
        return ar;
    }

    internal static unsafe void DestroyDocumentList(aad* list)
    {
        DestroyDocumentTypedList((aae*)list);
    }

    internal static unsafe void DestroyDocumentTypedList(aae* list)
    {
        DestroyDocumentObList((aaf*)list);
    }

    internal static unsafe void DestroyDocumentObList(aaf* list)
    {
        jdr((CObList*)list);
    }

    /// <summary>
    /// Cursor protocol: pass *pos as null to start. Each call returns one document and moves the
    /// cursor forward. After the last one, the cursor becomes -1, so the next call returns 1 with a
    /// null token. For example, with documents A and B, the calls return A, then B, then 1. An
    /// empty list returns the negative code and leaves everything untouched.
    /// </summary>
    internal static unsafe int GetNextDocument(CScanBatch* batch, __POSITION** pos, CScanDocument** ppDocToken)
    {
        int hr = -2147221230;
        CObList* documents = (CObList*)((byte*)batch + 68);
        if (GetListCount(documents) != 0)
        {
            if (*pos == null)
            {
                *pos = GetHeadPosition(documents);
            }
            // -1 cannot be passed to fwh, because null is already taken to mean "start". This
            // check turns a finished walk into a clean stop.
            if (*pos != null && *pos != (__POSITION*)(nint)(-1))
            {
                hr = 0;
                *ppDocToken = *(CScanDocument**)fwh((aaf*)documents, pos);
                if (*pos == null)
                {
                    *pos = (__POSITION*)(nint)(-1);
                }
            }
            else
            {
                *ppDocToken = null;
                hr = 1;
            }
        }
        return hr;
    }

    /// <summary>
    /// The current document pointer lives at offset 100 and its position slot at 96. Both are
    /// checked through fry before the document is returned.
    /// </summary>
    internal static unsafe int GetCurrentDocument(CScanBatch* batch, CScanDocument** ppDocToken)
    {
        int hr = -2147221232;
        CScanDocument* current = *(CScanDocument**)((byte*)batch + 100);
        if (current != null && fry(batch, current, (__POSITION**)((byte*)batch + 96)) != 0)
        {
            *ppDocToken = current;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// The batch is open only when the 64-bit status at offset 48 equals exactly 1.
    /// </summary>
    internal static unsafe int IsStatusOpen(CScanBatch* batch)
    {
        return *(long*)((byte*)batch + 48) == 1L ? 1 : 0;
    }

    internal static unsafe int ValidateBatch(CScanBatch* batch)
    {
        return 0;
    }

    /// <summary>
    /// Copies the value at offset 104 into offset 56, the slot that CopyDocument checks before
    /// copying.
    /// </summary>
    internal static unsafe int RestoreDocumentCounter(CScanBatch* batch)
    {
        *(long*)((byte*)batch + 56) = *(long*)((byte*)batch + 104);
        return 0;
    }

    /// <summary>
    /// Refused while the value at offset 56 is below zero. After frp succeeds, the new document is
    /// read back from the current document slot at offset 100.
    /// </summary>
    internal static unsafe int CopyDocument(CScanBatch* batch, CScanDocument* pExisting, CScanDocument** ppNewDocument, int bCopyKeywords)
    {
        int hr = -2147467259;
        if (*(long*)((byte*)batch + 56) > -1L)
        {
            hr = frp(batch, pExisting, bCopyKeywords);
            if (hr >= 0)
            {
                *ppNewDocument = *(CScanDocument**)((byte*)batch + 100);
            }
        }
        return hr;
    }

    internal static unsafe void DestroyMap(std.aag* map)
    {
        fvy((std.aao*)map);
    }

    internal static unsafe int SetCurrentDocument(CScanBatch* batch, CScanDocument* pDocToken)
    {
        int hr = -2147221231;
        if (pDocToken != null && fry(batch, pDocToken, (__POSITION**)((byte*)batch + 96)) != 0)
        {
            *(CScanDocument**)((byte*)batch + 100) = pDocToken;
            hr = 0;
        }
        return hr;
    }

    /// <summary>
    /// Builds the file name through ftv from the current document, the batch folder and the batch
    /// number.
    /// </summary>
    internal static unsafe int GetNewFileName(CScanBatch* batch, char* szExtension, ATL.dl* szFilename)
    {
        int hr = -2147221232;
        CScanDocument* current = *(CScanDocument**)((byte*)batch + 100);
        if (current != null && fry(batch, current, (__POSITION**)((byte*)batch + 96)) != 0)
        {
            hr = ftv(current, szExtension, szFilename, GetBatchFolder(batch), GetBatchNum(batch));
        }
        return hr;
    }

    internal static unsafe CDocumentPage* AddPage(CScanBatch* batch, ATL.dl* filePath, ATL.dl* originalFileName, int* lInsertAfter)
    {
        CScanDocument* current = *(CScanDocument**)((byte*)batch + 100);
        if (current != null && fry(batch, current, (__POSITION**)((byte*)batch + 96)) != 0)
        {
            return fsq(current, filePath, originalFileName, lInsertAfter);
        }
        return null;
    }

    internal static unsafe void ResetDocumentUpload(CScanBatch* batch, CScanDocument* pDocToken)
    {
        SetUploaded(pDocToken, 0);
        SetUploadHandle(pDocToken, 0L, 0);
    }

    internal static unsafe CRuntimeClass* GetScanDocumentRuntimeClass()
    {
        return jdb();
    }

    internal static unsafe CArchive* ReadObject(CArchive* ar, CScanDocument** pOb)
    {
        *pOb = (CScanDocument*)jdg(ar, fsd());
        return ar;
    }

    internal static unsafe void DestroyPageList(aah* list)
    {
        DestroyPageTypedList((aai*)list);
    }

    internal static unsafe void DestroyRecordList(zx* list)
    {
        DestroyRecordTypedList((aaj*)list);
    }

    internal static unsafe void DestroyPageTypedList(aai* list)
    {
        DestroyPageObList((aak*)list);
    }

    internal static unsafe void DestroyRecordTypedList(aaj* list)
    {
        DestroyRecordObList((aal*)list);
    }

    internal static unsafe void DestroyPageObList(aak* list)
    {
        jdr((CObList*)list);
    }

    internal static unsafe void DestroyRecordObList(aal* list)
    {
        jdr((CObList*)list);
    }

    /// <summary>
    /// Same cursor protocol as GetNextDocument, applied to the page list at offset 92 of the
    /// document.
    /// </summary>
    internal static unsafe int GetNextPage(CScanDocument* document, __POSITION** pos, CDocumentPage** ppPageToken)
    {
        int hr = -2147221216;
        CObList* pages = (CObList*)((byte*)document + 92);
        if (GetListCount(pages) != 0)
        {
            if (*pos == null)
            {
                *pos = GetHeadPosition(pages);
            }
            if (*pos != null && *pos != (__POSITION*)(nint)(-1))
            {
                hr = 0;
                *ppPageToken = *(CDocumentPage**)fwr((aak*)pages, pos);
                if (*pos == null)
                {
                    *pos = (__POSITION*)(nint)(-1);
                }
            }
            else
            {
                *ppPageToken = null;
                hr = 1;
            }
        }
        return hr;
    }

    internal static unsafe int GetNextKeyword(CScanDocument* document, __POSITION** pos, CDocumentKeyword** ppKeywordToken)
    {
        int hr = -2147221215;
        // fsw runs only at the start of a walk, before the keyword list at offset 148 is counted.
        // Later calls reuse whatever list it prepared.
        if (*pos == null)
        {
            fsw(document);
        }
        CObList* keywords = (CObList*)((byte*)document + 148);
        if (GetListCount(keywords) != 0)
        {
            if (*pos == null)
            {
                *pos = GetHeadPosition(keywords);
            }
            if (*pos != null && *pos != (__POSITION*)(nint)(-1))
            {
                hr = 0;
                *ppKeywordToken = *(CDocumentKeyword**)fwv((aac*)keywords, pos);
                if (*pos == null)
                {
                    *pos = (__POSITION*)(nint)(-1);
                }
            }
            else
            {
                *ppKeywordToken = null;
                hr = 1;
            }
        }
        return hr;
    }

    /// <summary>
    /// Calls fsw on every call, unlike GetNextKeyword, then returns the list at offset 148.
    /// </summary>
    internal static unsafe zw* GetAllKeywords(CScanDocument* document)
    {
        fsw(document);
        return (zw*)((byte*)document + 148);
    }
}
