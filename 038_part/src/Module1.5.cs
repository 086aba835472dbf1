/*
 * Supports native-style objects through small pointer-level helpers. These cover growable pointer
 * and byte buffers tracked by first, last and end pointers, owning pointer wrappers that release
 * through a deleter, COM interface holders, window and combo box calls sent to a window handle,
 * and settings kept on a communication manager. A byte buffer is set up by nulling its three
 * pointers, given storage by iqk and released by ipi, which returns that storage before the
 * pointers are cleared. Native structs reach managed Session objects through GCHandle values
 * stored as raw pointers. A byte stream cipher keeps all of its state in a key struct that iuu
 * fills and each iuv call advances, while the static efs handle and eft counter are shared by the
 * last four methods.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Meldanix.DisconnectedScanning;

partial class Module1
{
    /// <summary>
    /// Removes one level of indirection and returns the pointer stored at _Val.
    /// </summary>
    internal static unsafe CScanBatch** ids(CScanBatch*** _Val)
    {
        return *_Val;
    }
    /// <summary>
    /// Appends h at _Mylast by building it in place, then moves _Mylast forward one slot. _Mylast
    /// is never compared with _Myend, so the caller must already have room for one more element.
    /// </summary>
    internal static unsafe void idt(std.akm* f, CScanBatch** h)
    {
        idv((std.aki*)f->_Myend, idg(f->_Mylast), idu(h));
        f->_Mylast++;
    }
    internal static unsafe CScanBatch** idu(CScanBatch** _Arg)
    {
        return _Arg;
    }
    internal static unsafe void idv(std.aki* __unnamed000, CScanBatch** _Ptr, CScanBatch** f)
    {
        *(CScanBatch**)@new(4u, idp(_Ptr), default(c.__clr_placement_new_t)) = *idu(f);
    }
    /// <summary>
    /// Placement form that allocates nothing and hands the caller's address straight back.
    /// </summary>
    internal static unsafe void* @new(uint __unnamed000, void* _Where, c.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    /// <summary>
    /// Matching placement delete, which has nothing to release because placement new allocated
    /// nothing.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, c.__clr_placement_new_t A_2)
    {
    }
    internal static unsafe int DispatchMessage(tagMSG* lpMsg)
    {
        return (int)(DispatchMessageW(lpMsg));
    }
    /// <summary>
    /// A null source leaves m_str null with no allocation; otherwise SysAllocString copies the
    /// text. When eiy returns true for the result, eie receives a fixed HRESULT. The wrapper is
    /// returned either way so calls can be chained.
    /// </summary>
    internal static unsafe ATL.CComBSTR* eiw(ATL.CComBSTR* f, char* pSrc)
    {
        if (pSrc == null)
        {
            f->m_str = null;
        }
        else
        {
            f->m_str = SysAllocString(pSrc);
            if (eiy(f))
            {
                eie(unchecked((int)0x80070E32));
            }
        }

        return f;
    }
    internal static unsafe char* ieu(ATL.CComBSTR* f)
    {
        return f->m_str;
    }
    /// <summary>
    /// m_str keeps its old value after SysFreeString, so the wrapper must not be read or freed
    /// again after this call.
    /// </summary>
    internal static unsafe void iev(ATL.CComBSTR* f)
    {
        SysFreeString(f->m_str);
    }
    internal static unsafe CSize* igc(CSize* f, int initCX, int initCY)
    {
        f->cx = initCX;
        f->cy = initCY;

        return f;
    }
    internal static unsafe CPoint* igd(CPoint* f, int initX, int initY)
    {
        f->x = initX;
        f->y = initY;

        return f;
    }
    internal static unsafe CRect* ige(CRect* f)
    {
        f->left = 0;
        f->top = 0;
        f->right = 0;
        f->bottom = 0;

        return f;
    }
    /// <summary>
    /// Reinterprets the CRect in place as a tagRECT, which relies on both having the same
    /// four-field layout; no copy is made.
    /// </summary>
    internal static unsafe tagRECT* igf(CRect* f)
    {
        return (tagRECT*)f;
    }
    /// <summary>
    /// Reads a 32-bit field at a fixed byte offset inside the frame window object, so the offset
    /// must match that object's layout.
    /// </summary>
    internal static unsafe uint igo(CFrameWnd* f)
    {
        return *(uint*)((byte*)f + 212);
    }
    internal static unsafe CFont* igp(HFONT__* hFont)
    {
        return (CFont*)jgg((void*)hFont);
    }
    /// <summary>
    /// Sends the window a message that returns a font handle, then wraps that handle through igp.
    /// </summary>
    internal static unsafe CFont* igr(CWnd* f)
    {
        return igp(SendMessage(f->m_hWnd, 49u, 0u, 0));
    }
    internal static unsafe void igs(CWnd* f, tagRECT* lpRect, int bRepaint)
    {
        // Turns edge coordinates into position and size. For example, left 10, top 20, right 110
        // and bottom 70 give x 10, y 20, width 100 and height 50.
        igs(f, lpRect->left, lpRect->top, lpRect->right - lpRect->left, lpRect->bottom - lpRect->top, bRepaint);
    }
    internal static unsafe void igt(CWnd* f, tagRECT* lpRect)
    {
        GetClientRect(f->m_hWnd, lpRect);
    }
    /// <summary>
    /// The wrapped DC should be handed back through igv, which releases the same raw handle held in
    /// m_hDC.
    /// </summary>
    internal static unsafe CDC* igu(CWnd* f)
    {
        return jhc(GetDC(f->m_hWnd));
    }
    internal static unsafe int igv(CWnd* f, CDC* pDC)
    {
        return ReleaseDC(f->m_hWnd, pDC->m_hDC);
    }
    internal static unsafe int igw(CWnd* f, char* lpszText, char* lpszCaption, uint nType)
    {
        return jhs(f, lpszText, lpszCaption, nType);
    }
    /// <summary>
    /// Each combo box helper sends a fixed message code to the control's handle. The index or width
    /// goes in the first parameter, the text pointer in the second, and the message result is
    /// returned unchanged.
    /// </summary>
    internal static unsafe int igx(CComboBox* f, int nIndex, char* lpszString)
    {
        return SendMessage(f->m_hWnd, 330u, (uint)nIndex, lpszString);
    }
    internal static unsafe void igy(CComboBox* f)
    {
        SendMessage(f->m_hWnd, 331u, 0u, 0);
    }
    internal static unsafe int igz(CComboBox* f, int nIndexStart, char* lpszFind)
    {
        return SendMessage(f->m_hWnd, 344u, (uint)nIndexStart, lpszFind);
    }
    internal static unsafe int iha(CComboBox* f, uint nWidth)
    {
        return SendMessage(f->m_hWnd, 352u, nWidth, 0);
    }
    internal static unsafe int ihb(CDSCommandLine* f)
    {
        return f->m_nArgIndex;
    }
    /// <summary>
    /// This hook and the next both return 0 without writing to lpszError or showing anything, so a
    /// cancel exception carries no message text.
    /// </summary>
    internal static unsafe int ihd(CCancelException* f, char* lpszError, uint nMaxError, uint* pnHelpContext)
    {
        return 0;
    }
    internal static unsafe int ihe(CCancelException* f, uint nType, uint nMessageID)
    {
        return 0;
    }
    internal static unsafe void ihg(CCancelException* f)
    {
        fkp((CException*)f);
    }
    /// <summary>
    /// Reads the first int of the version manager object directly, so that value must sit at offset
    /// zero.
    /// </summary>
    internal static unsafe int ihh(CVersionManager* f)
    {
        return *(int*)f;
    }
    internal static unsafe int ihi(CCommunicationManager* f)
    {
        return f->m_bSavePassword;
    }
    internal static unsafe void ihj(CCommunicationManager* f, ATL.dl* szErrorMsg)
    {
        iyz(&f->m_szErrorMsg, szErrorMsg);
    }
    /// <summary>
    /// Uses the class name from ihl in place of lpszClassName and creates the control with no
    /// persistence file, storage flag or licence key.
    /// </summary>
    internal static unsafe int ihm(CWebBrowser* f, char* lpszClassName, char* lpszWindowName, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID, CCreateContext* pContext)
    {
        return jhq((CWnd*)f, ihl(f), lpszWindowName, dwStyle, rect, pParentWnd, nID, null, 0, null);
    }
    internal static unsafe int ihm(CWebBrowser* f, char* lpszWindowName, uint dwStyle, tagRECT* rect, CWnd* pParentWnd, uint nID, CFile* pPersist, int bStorage, char* bstrLicKey)
    {
        return jhq((CWnd*)f, ihl(f), lpszWindowName, dwStyle, rect, pParentWnd, nID, pPersist, bStorage, bstrLicKey);
    }
    internal static unsafe char* iho(PKCEVerifier* f)
    {
        return izi((ATL.jr*)((byte*)f + 4));
    }
    internal static unsafe char* ihp(PKCEVerifier* f)
    {
        return izi((ATL.jr*)f);
    }
    internal static unsafe CRuntimeClass* ihv()
    {
        return jcw();
    }
    internal static unsafe AFX_MSGMAP* iib(CCommunicationManager* f)
    {
        return iic();
    }
    /// <summary>
    /// Calls iiw to save only when m_bSavePassword is zero; the credential arguments are not copied
    /// here.
    /// </summary>
    internal static unsafe void iie(CCommunicationManager* f, ATL.dl* szUsername, ATL.dl* szPassword, long lInstitution, ATL.dl* szDomain)
    {
        if (ihi(f) == 0)
        {
            iiw(f);
        }
    }
    /// <summary>
    /// Copies the username, password, institution and domain into their members first. Only when
    /// bFromServer is nonzero does it then call jhn on the workstation manager, after all four
    /// fields are set.
    /// </summary>
    internal static unsafe void iif(CCommunicationManager* f, ATL.dl* szUsername, ATL.dl* szPassword, long lInstitution, ATL.dl* szDomain, int bFromServer)
    {
        iyz(&f->m_szUsername, szUsername);
        iyz(&f->m_szPassword, szPassword);
        f->m_lInstitution = lInstitution;
        iyz(&f->m_szDomain, szDomain);
        if (bFromServer != 0)
        {
            jhn(GetWorkstationManager());
        }
    }
    /// <summary>
    /// Stores the new data source and lets jch adjust it in place. It then calls jhm with a count
    /// of one for every saved entry that jcl compares as zero against the new source. The loop runs
    /// from the last index down, so removing an entry does not shift positions still to be checked.
    /// </summary>
    internal static unsafe void iin(CCommunicationManager* f, ATL.dl* dataSource, [MarshalAs(UnmanagedType.U1)] bool allowSave)
    {
        iyz(&f->m_szDataSource, dataSource);
        jch(&f->m_szDataSource);
        for (int index = gec(&f->m_astrSavedDataSources) - 1; index > -1; index--)
        {
            // For example, with saved entries [A, B, A] and new source A, indexes 2 and then 0
            // match and only B is left.
            if (jcl(gee(&f->m_astrSavedDataSources, index), izi((ATL.jr*)&f->m_szDataSource)) == 0)
            {
                jhm(&f->m_astrSavedDataSources, index, 1);
            }
        }

        // A non-empty source, where ize returns nonzero, then goes in at index 0, turning the
        // example into [A, B].
        if (ize((ATL.jr*)&f->m_szDataSource) != 0)
        {
            jft(&f->m_astrSavedDataSources, 0, &f->m_szDataSource, 1);
        }

        // Saves only when the password-saving flag is clear and the caller passed allowSave as
        // true.
        if (ihi(f) == 0 && allowSave)
        {
            iiw(f);
        }
    }
    /// <summary>
    /// Returns a fixed negative HRESULT without touching f, so callers always see failure.
    /// </summary>
    internal static unsafe int iiz(CCommunicationManager* f, int bUpdateUser)
    {
        return unchecked((int)0x80004005);
    }
    /// <summary>
    /// Runs the base data exchange first, then binds the control with id 1030 to m_szServerAddress.
    /// </summary>
    internal static unsafe void ijp(CServerAddressOnlyDlg* f, CDataExchange* pDX)
    {
        gev((CWnd*)f, pDX);
        DDX_Text(pDX, 1030, &f->m_szServerAddress);
    }
    internal static unsafe AFX_MSGMAP* ijq(CServerAddressOnlyDlg* f)
    {
        return ijr();
    }
    internal static unsafe void ijw(CWebBrowser* f)
    {
        jfb((CWnd*)f);
    }
    internal static unsafe CRuntimeClass* ijx()
    {
        return jho();
    }
    internal static unsafe AFX_MSGMAP* ika(CWebBrowser* f)
    {
        return ikb();
    }
    /// <summary>
    /// This helper and the ones after it each call jhb with a different fixed member id; the
    /// remaining arguments are the same in all of them.
    /// </summary>
    internal static unsafe void ikc(CWebBrowser* f)
    {
        jhb((CWnd*)f, 100, 1, 0, 0, 0);
    }
    internal static unsafe void ikd(CWebBrowser* f)
    {
        jhb((CWnd*)f, 101, 1, 0, 0, 0);
    }
    internal static unsafe void ike(CWebBrowser* f)
    {
        jhb((CWnd*)f, 102, 1, 0, 0, 0);
    }
    internal static unsafe void ikf(CWebBrowser* f)
    {
        jhb((CWnd*)f, 103, 1, 0, 0, 0);
    }
    internal static unsafe void ikh(CWebBrowser* f)
    {
        jhb((CWnd*)f, -550, 1, 0, 0, 0);
    }
    internal static unsafe void ikj(CWebBrowser* f)
    {
        jhb((CWnd*)f, 106, 1, 0, 0, 0);
    }
    internal static unsafe void ilb(CWebBrowser* f)
    {
        jhb((CWnd*)f, 300, 1, 0, 0, 0);
    }
    /// <summary>
    /// Returns the constant 2 whatever the browser's state.
    /// </summary>
    internal static unsafe uint imo(CWebBrowser* f)
    {
        return 2;
    }
    internal static unsafe AFX_MSGMAP* imp(IdPWebBrowser* f)
    {
        return imq();
    }
    internal static unsafe void imw(ATL.amd* f)
    {
        ios((ATL.amo*)f);
    }
    internal static unsafe void imz(IdPWebBrowser* f)
    {
        f->m_bFocusFirstControl = 1;
    }
    /// <summary>
    /// Casts down the holder chain until ioc does the actual work.
    /// </summary>
    internal static unsafe void inb(ATL.ame* f)
    {
        ind((ATL.amf*)f);
    }
    internal static unsafe void ind(ATL.amf* f)
    {
        ioc((ATL.aml*)f);
    }
    internal static unsafe void ini(ATL.amg* f)
    {
        ink((ATL.amh*)f);
    }
    internal static unsafe void ink(ATL.amh* f)
    {
        inw((ATL.amj*)f);
    }
    internal static unsafe void inq(CNG.SHA256* f)
    {
        jgy((CNG.HashAlgorithm*)f);
    }
    internal static unsafe ATL.amk* inu(ATL.amj* f)
    {
        return (ATL.amk*)f->p;
    }
    internal static unsafe IOleInPlaceActiveObject* inv(ATL.amj* f)
    {
        return f->p;
    }
    internal static unsafe ATL.ame* iny(ATL.ame* f)
    {
        ipa((ATL.amf*)f);
        return f;
    }
    /// <summary>
    /// Returns true when the held pointer differs from pT, which is the inverse of ipb.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool inz(ATL.aml* f, IHTMLDocument2* pT)
    {
        return !ipb(f, pT);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ioa(ATL.aml* f)
    {
        return f->p == null;
    }
    internal static unsafe ATL.amm* iob(ATL.aml* f)
    {
        return (ATL.amm*)f->p;
    }
    internal static unsafe char* iod(std.amc* f)
    {
        return f->_Mypair._Myval2;
    }
    /// <summary>
    /// Frees the owned buffer through the deleter from ipd only when it is non-null; the pointer
    /// field itself is not reset here.
    /// </summary>
    internal static unsafe void ioe(std.amc* f)
    {
        if (f->_Mypair._Myval2 != null)
        {
            ipt(ipd(&f->_Mypair), f->_Mypair._Myval2);
        }
    }
    internal static unsafe byte* iof(std.amb* f)
    {
        return f->_Mypair._Myval2;
    }
    internal static unsafe void iog(std.amb* f)
    {
        if (f->_Mypair._Myval2 != null)
        {
            ipu(ipe(&f->_Mypair), f->_Mypair._Myval2);
        }
    }
    internal static unsafe nw* ioi(std.ama* f)
    {
        return f->_Mypair._Myval2;
    }
    /// <summary>
    /// Same pattern as the two above, but the release goes through iil with the deleter from ipf.
    /// </summary>
    internal static unsafe void ioj(std.ama* f)
    {
        if (f->_Mypair._Myval2 != null)
        {
            iil(ipf(&f->_Mypair), f->_Mypair._Myval2);
        }
    }
    internal static unsafe CKeysetDataInstance* iok(aam* f)
    {
        return (CKeysetDataInstance*)jht((CObList*)f);
    }
    /// <summary>
    /// Recovers the Session from the GCHandle whose IntPtr is kept in m_member, so m_member must
    /// have been set by iom. A handle holding null yields null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Meldanix.Core.Session iol(amn* f)
    {
        return (Meldanix.Core.Session)GCHandle.FromIntPtr(new IntPtr(f->m_member)).Target;
    }
    /// <summary>
    /// Allocates a normal GCHandle for t and stores its IntPtr as a raw pointer, which keeps t
    /// reachable from native memory. Each call makes a new handle.
    /// </summary>
    internal static unsafe amn* iom(amn* f, Meldanix.Core.Session t)
    {
        f->m_member = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();

        return f;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe amn* iom(amn* f)
    {
        f->m_member = GCHandle.ToIntPtr(GCHandle.Alloc((object)null)).ToPointer();

        return f;
    }
    internal static unsafe ATL.amd* iop(ATL.amd* f)
    {
        iph((ATL.amo*)f);
        return f;
    }
    internal static unsafe IWebBrowser2** ioq(ATL.amo* f)
    {
        return (IWebBrowser2**)f;
    }
    internal static unsafe IWebBrowser2* ior(ATL.amo* f)
    {
        return f->p;
    }
    /// <summary>
    /// Returns the address _Pos bytes past the start without a range check, so _Pos must be below
    /// iou.
    /// </summary>
    internal static unsafe byte* iot(std.ami* f, uint _Pos)
    {
        return (byte*)((std.ana*)f)->_Myfirst + _Pos;
    }
    /// <summary>
    /// The size is last minus first; a buffer whose pointers are both null reports 0.
    /// </summary>
    internal static unsafe uint iou(std.ami* f)
    {
        return (uint)(((std.ana*)f)->_Mylast - ((std.ana*)f)->_Myfirst);
    }
    internal static unsafe byte* iov(std.ami* f)
    {
        return ipy(((std.ana*)f)->_Myfirst);
    }
    internal static unsafe void iow(std.ami* f)
    {
        ipi(f);
    }
    /// <summary>
    /// ipz wires the allocator and nulls all three pointers, so iqa starts from an empty buffer.
    /// </summary>
    internal static unsafe std.ami* iox(std.ami* f, uint _Count, std.amp* _Al)
    {
        std._One_then_variadic_args_t _This_arg = default;

        ipz((std.amy*)f, _This_arg, _Al);
        iqa(f, _Count);

        return f;
    }
    internal static unsafe std.amp* ioy(std.amp* f)
    {
        return f;
    }
    internal static unsafe ATL.amh* ioz(ATL.amh* f)
    {
        ipj((ATL.amj*)f);
        return f;
    }
    internal static unsafe ATL.amf* ipa(ATL.amf* f)
    {
        ipk((ATL.aml*)f);
        return f;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ipb(ATL.aml* f, IHTMLDocument2* pT)
    {
        return !(f->p != pT);
    }
    internal static unsafe IHTMLDocument2* ipc(ATL.aml* f)
    {
        return f->p;
    }
    internal static unsafe std.amt* ipd(std.ams* f)
    {
        return (std.amt*)f;
    }
    internal static unsafe std.amv* ipe(std.amu* f)
    {
        return (std.amv*)f;
    }
    internal static unsafe ad.__l22.alz* ipf(std.amw* f)
    {
        return (ad.__l22.alz*)f;
    }
    internal static unsafe ATL.amd* iop(ATL.amd* f, IWebBrowser2* lp)
    {
        iph((ATL.amo*)f, lp);
        return f;
    }
    /// <summary>
    /// Swaps the two interface pointers without AddRef or Release, so ownership simply changes
    /// sides.
    /// </summary>
    internal static unsafe void ipg(ATL.amo* f, ATL.amo* other)
    {
        IWebBrowser2* temp = f->p;
        f->p = other->p;
        other->p = temp;
    }
    internal static unsafe ATL.amo* iph(ATL.amo* f)
    {
        f->p = null;
        return f;
    }
    /// <summary>
    /// Runs eot first, then releases storage only when it exists. iqb has no work to do for byte
    /// elements, and ipm is given the full capacity (end minus first) instead of the element count.
    /// A second call finds null pointers and skips the release.
    /// </summary>
    internal static unsafe void ipi(std.ami* f)
    {
        std.amp* _Al = ipl(f);
        var _This = (std.ana*)f;
        byte** _Myfirst = (byte**)&_This->_Myfirst;
        byte** _Mylast = (byte**)&_This->_Mylast;
        byte** _Myend = (byte**)&_This->_Myend;

        eot((std._Container_base0*)_This);

        if (*_Myfirst != null)
        {
            iqb(*_Myfirst, *_Mylast, _Al);
            ipm(_Al, *_Myfirst, (uint)(*_Myend - *_Myfirst));
            *_Myfirst = null;
            *_Mylast = null;
            *_Myend = null;
        }
    }
    internal static unsafe ATL.amj* ipj(ATL.amj* f)
    {
        f->p = null;
        return f;
    }
    internal static unsafe ATL.aml* ipk(ATL.aml* f)
    {
        f->p = null;
        return f;
    }
    internal static unsafe std.amp* ipl(std.ami* f)
    {
        return ipn((std.amy*)f);
    }
    internal static unsafe void ipm(std.amp* f, byte* _Ptr, uint _Count)
    {
        fcd((void*)_Ptr, _Count);
    }
    internal static unsafe std.amp* ipn(std.amy* f)
    {
        return (std.amp*)f;
    }
    internal static unsafe void ipt(std.amt* f, char* _Ptr)
    {
        jcf((void*)_Ptr);
    }
    internal static unsafe void ipu(std.amv* f, byte* _Ptr)
    {
        jcf((void*)_Ptr);
    }
    /// <summary>
    /// Exchange: stores the new pointer and returns the previous one. For example, slot P with new
    /// value Q leaves Q in the slot and returns P.
    /// </summary>
    internal static unsafe nw* ipv(nw** _Val, void** _New_val)
    {
        nw* _Result;
        nw* _Old = *_Val;

        *_Val = (nw*)*_New_val;
        _Result = _Old;

        return _Result;
    }
    internal static unsafe ATL.dl* ipw(ATL.dl* _Arg)
    {
        return _Arg;
    }
    internal static unsafe byte* ipy(byte* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe std.amy* ipz(std.amy* f, std._One_then_variadic_args_t __unnamed000, std.amp* _Val1)
    {
        iqz(_Val1);
        iqh((std.ana*)f);

        return f;
    }
    internal static unsafe void iqb(byte* _First, byte* _Last, std.amp* _Al)
    {
    }
    [SpecialName]
    internal static unsafe std.amp* ioy(std.amp* f, std.amp* A_0)
    {
        return f;
    }
    internal static unsafe void iqc(std.amz* f)
    {
        std.ami* vector = *(std.ami**)f;
        if (vector != null)
        {
            ipi(vector);
        }
    }
    internal static unsafe std.amt* iqe(std.amc* f)
    {
        return ipd(&f->_Mypair);
    }
    internal static unsafe std.amv* iqg(std.amb* f)
    {
        return ipe(&f->_Mypair);
    }
    internal static unsafe std.ana* iqh(std.ana* f)
    {
        f->_Myfirst = null;
        f->_Mylast = null;
        f->_Myend = null;

        return f;
    }
    /// <summary>
    /// Compares the requested capacity with the iql limit before any allocation; iqk itself does no
    /// such check.
    /// </summary>
    internal static unsafe void iqi(std.ami* f, uint _Newcapacity)
    {
        if (_Newcapacity > iql(f))
        {
            iqj();
        }

        iqk(f, _Newcapacity);
    }
    /// <summary>
    /// Points first and last at the start of the new block and end at start plus _Newcapacity,
    /// giving an empty buffer with full room. For example, a capacity of 16 leaves size 0 and
    /// capacity 16.
    /// </summary>
    internal static unsafe void iqk(std.ami* f, uint _Newcapacity)
    {
        // Old storage is neither copied nor freed here, so the buffer should hold no storage when
        // this runs.
        byte* _Result;
        var _This = (std.ana*)f;
        byte** _Myfirst = (byte**)&_This->_Myfirst;
        byte** _Mylast = (byte**)&_This->_Mylast;
        byte** _Myend = (byte**)&_This->_Myend;

        _Result = iqn(ipl(f), _Newcapacity);

        *_Myfirst = _Result;
        *_Mylast = _Result;
        *_Myend = _Result + _Newcapacity;
    }
    internal static unsafe std.amp* jjh(std.ami* f)
    {
        return jji((std.amy*)f);
    }
    /// <summary>
    /// Reports the largest uint as the allocator's size limit.
    /// </summary>
    internal static unsafe uint iqm(std.amp* A_0)
    {
        return 0xFFFFFFFF;
    }
    /// <summary>
    /// fcg turns the count into an allocation size and fch supplies the memory.
    /// </summary>
    internal static unsafe byte* iqn(std.amp* f, uint _Count)
    {
        return (byte*)fch(fcg(_Count));
    }
    internal static unsafe std.amp* jji(std.amy* f)
    {
        return (std.amp*)f;
    }
    /// <summary>
    /// This builder and the two after it store the pointer read from h into _Myval2; the deleter
    /// argument is only passed through.
    /// </summary>
    internal static unsafe std.amw* iqo(std.amw* f, std._One_then_variadic_args_t __unnamed000, ad.__l22.alz* _Val1, nw** h)
    {
        irk(_Val1);
        f->_Myval2 = *irl(h);

        return f;
    }
    internal static unsafe std.amv* iqq(std.amv* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.amu* iqr(std.amu* f, std._One_then_variadic_args_t __unnamed000, std.amv* _Val1, byte** h)
    {
        iqq(_Val1);
        f->_Myval2 = *irn(h);

        return f;
    }
    internal static unsafe std.amt* iqt(std.amt* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.ams* iqu(std.ams* f, std._One_then_variadic_args_t __unnamed000, std.amt* _Val1, char** h)
    {
        iqt(_Val1);
        f->_Myval2 = *irp(h);

        return f;
    }
    internal static unsafe std.agr* iqv(std.agr* f, std.afz** _Val1, bool* _Val2)
    {
        f->first = *hqd(_Val1);
        f->second = *gbr(_Val2);

        return f;
    }
    internal static unsafe std.anc* iqw(std.anc* f, ATL.dl* h)
    {
        irq(f, hry(h));

        return f;
    }
    internal static unsafe std.gv* iqx(std.gv* f)
    {
        return f;
    }
    internal static unsafe std.amp* iqz(std.amp* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Runs irw over the range from _First to _First plus _Count and returns its end. For example,
    /// start p with count 3 returns p + 3.
    /// </summary>
    internal static unsafe byte* ira(byte* _First, uint _Count, std.amp* _Al)
    {
        var m = irv(_First);

        irw(m, m + _Count);

        return _First + _Count;
    }
    internal static unsafe char** irb(char** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same exchange as ipv, for char pointers; ird below does the same for byte pointers.
    /// </summary>
    internal static unsafe char* irc(char** _Val, void** _New_val)
    {
        char* _Result;
        char* _Old = *_Val;

        *_Val = (char*)*_New_val;
        _Result = _Old;

        return _Result;
    }
    internal static unsafe byte* ird(byte** _Val, void** _New_val)
    {
        byte* _Result;
        byte* _Old = *_Val;

        *_Val = (byte*)*_New_val;
        _Result = _Old;

        return _Result;
    }
    [SpecialName]
    internal static unsafe ad.__l22.alz* ire(ad.__l22.alz* f, ad.__l22.alz* A_0)
    {
        return f;
    }
    /// <summary>
    /// Commits the guard: once _Ptr reaches _Last, a later iri covers an empty range, so the bytes
    /// built so far are kept.
    /// </summary>
    internal static unsafe byte* irh(std.ane* f)
    {
        f->_Ptr = f->_Last;

        return f->_Last;
    }
    internal static unsafe void iri(std.ane* f)
    {
        iqb(f->_Ptr, f->_Last, f->_Al_);
    }
    /// <summary>
    /// The guard starts with an empty range at _Dest; iry grows it and irh commits it.
    /// </summary>
    internal static unsafe std.ane* irj(std.ane* f, byte* _Dest, std.amp* _Al_)
    {
        f->_Ptr = _Dest;
        f->_Last = _Dest;
        f->_Al_ = _Al_;

        return f;
    }
    internal static unsafe ad.__l22.alz* irk(ad.__l22.alz* _Arg)
    {
        return _Arg;
    }
    internal static unsafe nw** irl(nw** _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.amu* irm(std.amu* f, std._Zero_then_variadic_args_t __unnamed000, byte** h)
    {
        f->_Myval2 = *irz(h);

        return f;
    }
    internal static unsafe byte** irn(byte** _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.ams* iro(std.ams* f, std._Zero_then_variadic_args_t __unnamed000, char** h)
    {
        f->_Myval2 = *irb(h);

        return f;
    }
    internal static unsafe char** irp(char** _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.anc* irq(std.anc* f, ATL.dl* _This_arg)
    {
        isa(f, default(std._Exact_args_t), hry(_This_arg));

        return f;
    }
    internal static unsafe std.piecewise_construct_t* irr(std.piecewise_construct_t* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.anc* irs(std.anc* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.gv* irt(std.gv* _Arg)
    {
        return _Arg;
    }
    internal static unsafe byte* irv(byte* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe byte* irx(byte** _Val)
    {
        return *_Val;
    }
    /// <summary>
    /// Builds one element at _Last through isc, then extends the guarded range by one.
    /// </summary>
    internal static unsafe void iry(std.ane* f)
    {
        isc(f->_Al_, irv(f->_Last));
        f->_Last++;
    }
    internal static unsafe byte** irz(byte** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// The tuple holds a single ATL.dl pointer at offset zero, written by ise and read back by isg.
    /// </summary>
    internal static unsafe std.anc* isa(std.anc* f, std._Exact_args_t __unnamed000, ATL.dl* _This_arg)
    {
        isd((std.gv*)f, default(std._Exact_args_t));
        ise((std.anf*)f, hry(_This_arg));

        return f;
    }
    internal static unsafe std.gv* isd(std.gv* f, std._Exact_args_t A_0)
    {
        return f;
    }
    internal static unsafe std.anf* ise(std.anf* f, ATL.dl* _Arg)
    {
        *(ATL.dl**)f = hry(_Arg);

        return f;
    }
    internal static unsafe ATL.dl* isg(std.anc* _Tuple)
    {
        return *(ATL.dl**)_Tuple;
    }
    internal static unsafe void* ish(byte* _It)
    {
        return _It;
    }
    internal static unsafe std.anc* isi(std.anc* _Arg)
    {
        return _Arg;
    }
    internal static unsafe void* @new(uint __unnamed000, void* _Where, aa.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }
    /// <summary>
    /// Fills the first 256 key bytes with 0 to 255 and zeroes the two counters at 0x100 and 0x101.
    /// It then runs 256 mixing steps, each folding one key byte and the current entry into j before
    /// calling ivf on entries i and j.
    /// </summary>
    internal static unsafe void iuu(byte* key_data_ptr, int key_data_len, TAG_cipher_key* key)
    {
        var m_256 = (byte*)key;
        byte j = 0;
        byte keyIndex = 0;

        for (short i = 0; i < 0x100; i++)
        {
            m_256[i] = (byte)i;
        }

        ((byte*)key)[0x100] = 0;
        ((byte*)key)[0x101] = 0;

        for (short i = 0; i < 0x100; i++)
        {
            // keyIndex wraps modulo key_data_len, so a 3-byte key is read as bytes 0, 1, 2, 0, 1,
            // 2 and so on. A length of 0 makes the modulo throw DivideByZeroException, and bytes
            // past the first 256 are never read.
            j = (byte)((key_data_ptr[keyIndex] + m_256[i] + j) % 256);
            ivf(m_256 + i, m_256 + j);
            keyIndex = (byte)((keyIndex + 1) % key_data_len);
        }
    }
    /// <summary>
    /// Reloads both counters from the key struct. For each byte, it advances them, calls ivf on the
    /// two selected entries, and XORs the byte with the entry indexed by the sum of those two
    /// entries.
    /// </summary>
    internal static unsafe void iuv(byte* buffer_ptr, int buffer_len, TAG_cipher_key* key)
    {
        byte j = ((byte*)key)[0x100];
        byte temp_key = ((byte*)key)[0x101];
        var m_256 = (byte*)key;
        byte m_transformed_stream = 0;

        for (int i = 0; i < buffer_len; i++)
        {
            j = (byte)((j + 1) % 256);
            temp_key = (byte)((m_256[j] + temp_key) % 256);
            ivf(m_256 + j, m_256 + temp_key);
            m_transformed_stream = (byte)((m_256[j] + m_256[temp_key]) % 256);
            // Because XOR undoes itself, running the same bytes through a fresh copy of the same
            // key state restores them. A buffer_len of zero or less changes nothing.
            buffer_ptr[i] ^= m_256[m_transformed_stream];
        }

        ((byte*)key)[0x100] = j;
        ((byte*)key)[0x101] = temp_key;
    }
    internal static unsafe byte* ivg(byte* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Rebuilds the GCHandle from the raw efs pointer and returns it boxed, or returns null when
    /// efs is unset.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType ivh()
    {
        if (efs != null)
        {
            var t = new IntPtr(efs);
            return (ValueType)GCHandle.FromIntPtr(t);
        }

        return null;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ivi(object value)
    {
        // Clears efs before handing the value to ivj.
        efs = null;
        ivj(value);
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ivm()
    {
        // Converts whether ivk returned non-null into a bool; the byte round trip keeps the same
        // value.
        return (byte)((ivk() != null) ? 1 : 0) != 0;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ivn()
    {
        // A call that finds ivm false installs a new object through ivi and restarts eft at 0, so
        // eft ends at 1. Otherwise eft grows by one per call.
        if (!ivm())
        {
            ivi(new object());
            eft = 0;
        }

        eft++;
    }
}
