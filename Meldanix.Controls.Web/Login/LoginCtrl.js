// The login page's script (LoginCtrl): the functions that the control's own script blocks and
// markup call. The first pass fills the hidden inputs languageParam, languageUIParam, darkmode and
// browserIdentifier and posts the form back; the login pass focuses the fields, posts them from the
// button or the Enter key, and shows the control's message for a name or password left empty.
// The page's script blocks register their load handlers with $OB(window).addEvent; where the web
// client's common script is not on the page, that one call is given here.
var $OB = window.$OB || function (target) {
    return {
        addEvent: function (type, handler) { target.addEventListener(type, handler, false); }
    };
};

function LoginCtrl_SetValue(id, value) {
    var field = document.getElementById(id);
    if (field && value !== null && value !== undefined) {
        field.value = value;
    }
}

// An identifier of this browser, kept in its local storage so that each login sends the same one.
function LoginCtrl_BrowserIdentifier() {
    var key = "LoginCtrl.browserIdentifier";
    var id = null;
    try {
        id = window.localStorage.getItem(key);
        if (!id) {
            id = new Date().getTime().toString(36) + Math.random().toString(36).substring(2);
            window.localStorage.setItem(key, id);
        }
    } catch (e) {
        id = null;
    }
    return id;
}

// The first pass: the languages the server did not read from the request come from the browser.
function LoadInitInfo() {
    var languages = navigator.languages && navigator.languages.length ? navigator.languages.join(",") : (navigator.language || navigator.userLanguage);
    LoginCtrl_SetValue("languageParam", __usersLanguage || languages);
    LoginCtrl_SetValue("languageUIParam", __usersUILanguage);
    LoginCtrl_SetValue("darkmode", !!(window.matchMedia && window.matchMedia("(prefers-color-scheme: dark)").matches));
    LoginCtrl_SetValue("browserIdentifier", LoginCtrl_BrowserIdentifier());
    document.forms[0].submit();
}

// The login pass: the language list shows the UI language in use, and the first empty field
// takes the focus.
function Window_OnLoad() {
    var language = document.getElementById("languageUIParam");
    if (_DisplayOverrideUILanguage && language && _LocaleUIName) {
        var name = _LocaleUIName.toLowerCase();
        for (var i = 0; i < language.options.length; i++) {
            var value = language.options[i].value;
            if (value === name || value === name.split("-")[0]) {
                language.selectedIndex = i;
            }
        }
    }

    var ids = ["domain", "username", "password"];
    for (var j = 0; j < ids.length; j++) {
        var field = document.getElementById(ids[j]);
        if (field && !field.value) {
            field.focus();
            return;
        }
    }
}

function captureKey(e) {
    if ((e.key === "Enter" || e.keyCode === 13) && e.target && e.target.tagName !== "BUTTON") {
        e.preventDefault();
        submitForm();
    }
}

// Shows a message in the control's error box (_loginErrorBox) and its warning image.
function LoginCtrl_ShowError(text) {
    var box = document.getElementById("_loginErrorBox");
    if (box) {
        box.textContent = text;
        box.style.visibility = "visible";
    }
    var image = document.getElementById("imgExclamation");
    if (image) {
        image.style.visibility = "visible";
    }
}

// The login button: the user name, the password (not asked for by the ITI user code login) and,
// where the control shows it, the domain must be given; then the form is posted.
function submitForm() {
    var user = document.getElementById("username");
    var password = document.getElementById("password");
    var domain = document.getElementById("domain");
    if (!user.value || (!_itiOEM && !password.value) || (domain && !domain.value)) {
        LoginCtrl_ShowError(domain ? _strRcInvalidUserNameAndPasswordAndDomain : _strRcInvalidUserNameAndPassword);
        return;
    }

    var button = document.getElementById("loginButton");
    if (button) {
        button.disabled = true;
        button.style.display = "none";
    }
    var wait = document.getElementById("SPANLoggingIn");
    if (wait) {
        wait.style.display = "";
    }
    document.forms[0].submit();
}
