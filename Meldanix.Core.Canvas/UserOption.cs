/*
 * Models one user preference over a stored option row, and keeps a table of built-in defaults
 * keyed by option, filled once at type load. GetDefaultOptions filters that table by client flags.
 * GetOptions loads the user's stored rows, appends a clone of each default the user lacks, and
 * caches the merged list in the session. GetOption and SetOption look names up in that cached
 * list. SetOption clones the match, parses the text with SetValue, saves it and evicts the cache
 * so the next read reloads. GetValue and SetValue convert between text and the column that Type
 * selects.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using  System.Linq;
using Meldanix.Core.Data.Canvas;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;

namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// This is one user preference, backed by a cvsuseroptions data object. It holds a name, a
    /// typed value (int, epoch date, char or boolean stored as 0/1), optional named properties, and
    /// display metadata (Category, LocalizeConstant, ClientsVisibleIn) that only the built-in
    /// defaults set.
    /// </summary>
    public class UserOption
        : DataObjectContainer<FenteLor.cvsuseroptions>, ICloneable, IDataIndexedByName, ICoreObjectIndexedByName
    {
        /// <summary>
        /// This table holds one built-in default per Options member. It is filled once by the
        /// static constructor and never changed afterwards, except through the instances
        /// GetDefaultOptions hands out.
        /// </summary>
        private static readonly Dictionary<Options, UserOption> _defaults;
        /// <summary>
        /// Returns a new list of the _defaults entries whose ClientsVisibleIn passes
        /// client.HasFlag. Stored rows are not merged in and nothing is cloned, so the items still
        /// carry Category, LocalizeConstant and ClientsVisibleIn, which the session copies from
        /// GetOptions lack. HasFlag tests (client &amp; ClientsVisibleIn) == ClientsVisibleIn, so a
        /// client value of 0 gets only the entries whose ClientsVisibleIn is also 0.
        /// </summary>
        public static UserOptionList GetDefaultOptions(UnityFoundationClient client)
        {
            // The list is built on each call, so adding or removing items in it leaves the
            // membership of the static table unchanged.
            var list = new UserOptionList();
            // Nothing is filtered yet. Where is deferred, and it evaluates HasFlag for each
            // default only when AddRange enumerates the query below. Cast<UserOption> passes the
            // values through as they are, because they already have that type.
            var defaultOptions =
                _defaults.Values.Cast<UserOption>()
                    .Where(option => client.HasFlag(option.ClientsVisibleIn));
            // The list order follows the dictionary's Values enumeration, and Dictionary does not
            // promise that this matches insertion order. A caller that needs a fixed order has to
            // sort, for example by Category.
            list.AddRange(defaultOptions);

            // When no default passes the filter, the list comes back empty; this method never
            // returns null.
            return list;
        }
        /// <summary>
        /// Instances made this way are user rows, not defaults, until code in this class marks them
        /// otherwise.
        /// </summary>
        public UserOption()
        {
            // Object initializers run after this body. The IsDefault set in each _defaults entry
            // and in Clone therefore replaces this false, and the private setter can be used there
            // because those initializers are inside this class.
            IsDefault = false;
        }

        /// <summary>
        /// This wraps an existing data row as it stands; IsDefault keeps its default value of
        /// false.
        /// </summary>
        public UserOption(FenteLor.cvsuseroptions option)
        {
            // The row is stored without a null check. With a null row, the first read or write of
            // Usernum, Optionname, Type or any value property throws NullReferenceException.
            dataObject = option;
        }

        /// <summary>
        /// Every entry's key and Optionname come from the same Options member, so the dictionary
        /// key always matches Optionname.ToString(). Adding a member twice throws at type load and
        /// makes the whole class unusable.
        /// </summary>
        static UserOption()
        {
            // The runtime runs this static constructor once, before the first instance is made or
            // any static member is used, so every method here sees the table fully built. An
            // exception anywhere below, such as a configuration read failing, makes every later
            // use of the type throw TypeInitializationException.
            _defaults = new Dictionary<Options, UserOption>();
            // The home layout can be overridden by the Unity:Options:DefaultHomeLayout app
            // setting; when the key is absent the GUID literal is used.
            _defaults.Add(Options.HomeLayout, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.CharType,
                Optionname = Options.HomeLayout.ToString(),
                Charoption = ConfigurationManager.AppSettings["Unity:Options:DefaultHomeLayout"] ?? "{D982B4C3-EE3C-4701-8638-0E0ED24E289D}",
                IsDefault = true,
                Category = UserOptionCategories.GeneralSettings,
                LocalizeConstant = "STR_UC_HOME_LAYOUT",
                ClientsVisibleIn = UnityFoundationClient.Client
            });


            // For BooleanType options, Intoption holds 1 for on and 0 for off; GetValue and
            // SetValue depend on that encoding.
            _defaults.Add(Options.ConfirmExit, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.BooleanType,
                Optionname = Options.ConfirmExit.ToString(),
                Intoption = 1,
                IsDefault = true,
                Category = UserOptionCategories.GeneralSettings,
                LocalizeConstant = "STR_RC_CONFIRMLOGOUTTITLE",
                ClientsVisibleIn = UnityFoundationClient.Foundation
            });


            // Hidden visibility keeps this default out of GetDefaultOptions unless the client
            // value passed in has that flag. GetOptions still fills it in.
            _defaults.Add(Options.ShowDocAfterUpload, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.BooleanType,
                Optionname = Options.ShowDocAfterUpload.ToString(),
                Intoption = 1,
                IsDefault = true,
                Category = UserOptionCategories.DocumentUpload,
                LocalizeConstant = "STR_UC_OPENDOCUMENTAFTERIMPORT",
                ClientsVisibleIn = UnityFoundationClient.Hidden
            });

            // GetValue gives "1" for this entry. Its Client visibility lets GetDefaultOptions list
            // it for client values that include the Client bits. GetOptions puts it in every
            // session list whatever the client, because that merge never looks at
            // ClientsVisibleIn.
            _defaults.Add(Options.ShowAfterUploadTrue, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.BooleanType,
                Optionname = Options.ShowAfterUploadTrue.ToString(),
                Intoption = 1,
                IsDefault = true,
                Category = UserOptionCategories.DocumentUpload,
                LocalizeConstant = "STR_UC_OPENDOCUMENTAFTERIMPORTTOOLTIPHEAD",
                ClientsVisibleIn = UnityFoundationClient.Client
            });

            // The "Value" property is stored next to Intoption. Both start at 0, and property
            // values are always strings.
            _defaults.Add(Options.RetrievalDate, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.IntType,
                Optionname = Options.RetrievalDate.ToString(),
                Intoption = 0,
                IsDefault = true,
                Category = UserOptionCategories.RetrievalDate,
                LocalizeConstant = "STR_UC_RETRIEVAL_DATE",
                ClientsVisibleIn = UnityFoundationClient.Client,
                Properties = new UserOptionPropertyList()
                                         {
                                             new UserOptionProperty() {PropertyName = "Value", PropertyValue = "0"}
                                         }
            });

            // GetValue gives "0". SetOption with "1" or "true" clones the session copy, sets
            // Intoption to 1, stamps the user's id and saves. Text such as "yes" makes
            // Convert.ToBoolean throw FormatException before the save, so nothing is written and
            // the cached list stays as it was.
            _defaults.Add(Options.HideNotes, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.BooleanType,
                Optionname = Options.HideNotes.ToString(),
                Intoption = 0,
                IsDefault = true,
                Category = UserOptionCategories.Document,
                LocalizeConstant = "STR_UC_HIDENOTES",
                ClientsVisibleIn = UnityFoundationClient.Client
            });

            // This Document-category boolean starts off, like HideNotes above. Its Properties is
            // null, so ToUserOptionModel on it returns straight after the initializer and leaves
            // the model's own Properties collection empty of anything from this option.
            _defaults.Add(Options.HideThumbs, new UserOption()
                                                  {
                                                      Type = CanvasUserOptionDataTypes.BooleanType,
                                                      Optionname = Options.HideThumbs.ToString(),
                                                      Intoption = 0,
                                                      IsDefault = true,
                                                      Category = UserOptionCategories.Document,
                                                      LocalizeConstant = "STR_UC_HIDETHUMBS",
                                                      ClientsVisibleIn = UnityFoundationClient.Client
                                                  });


            // This entry is added before PromptCheckout even though its enum value, 8, is higher.
            // The dictionary is keyed by member, so the order of the Add calls has no effect on
            // lookups. GetValue gives "0" until a stored row or SetOption replaces it.
            _defaults.Add(Options.PromptCheckin, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.PromptCheckin.ToString(),
                                                         Intoption = 0,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.RevisionControl,
                                                         LocalizeConstant = "STR_UC_REVISIONCONTROL_PROMPTCHECKIN_HEAD_TOOLTIP",
                                                         ClientsVisibleIn = UnityFoundationClient.Client
                                                     });

            // This entry and PromptCheckin share the RevisionControl category, so a caller that
            // groups GetDefaultOptions results by Category places them together. Category is null
            // on a session clone, so that grouping works only on the static entries that
            // GetDefaultOptions returns.
            _defaults.Add(Options.PromptCheckout, new UserOption()
                                                                 {
                                                                     Type = CanvasUserOptionDataTypes.BooleanType,
                                                                     Optionname = Options.PromptCheckout.ToString(),
                                                                     Intoption = 0,
                                                                     IsDefault = true,
                                                                     Category = UserOptionCategories.RevisionControl,
                                                                     LocalizeConstant = "STR_UC_REVISIONCONTROL_PROMPTCHECKOUT_HEAD_TOOLTIP",
                                                                     ClientsVisibleIn = UnityFoundationClient.Client
                                                                 });


            // GetValue gives "0". SetValue("True") stores 1 through Convert.ToBoolean.
            // SetValue("1") also stores 1 but never calls Convert.ToBoolean, because the test for
            // "1" short-circuits the expression.
            _defaults.Add(Options.EmbedResultsViewer, new UserOption()
                                                          {
                                                              Type = CanvasUserOptionDataTypes.BooleanType,
                                                              Optionname = Options.EmbedResultsViewer.ToString(),
                                                              Intoption = 0,
                                                              IsDefault = true,
                                                              Category = UserOptionCategories.GeneralSettings,
                                                              LocalizeConstant = "STR_UC_DISPLAYVIEWERINSEARCHRESULTS",
                                                              ClientsVisibleIn = UnityFoundationClient.Client
                                                          });

            // SetValue(null) on this boolean stores 0. Null is not "1" and is not "0", so
            // Convert.ToBoolean(null) runs and returns false, and Intoption keeps the 0 written
            // first.
            _defaults.Add(Options.OpenSingleDocResult, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.OpenSingleDocResult.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Document,
                                                               LocalizeConstant = "STR_UC_AUTOPENDOC_USROPTION",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // GetValue gives "0". SetValue(" true ") stores 1 because Convert.ToBoolean trims
            // surrounding white space. SetValue(" 1 ") throws FormatException, because only the
            // exact text "1" or "0" skips the conversion.
            _defaults.Add(Options.ClearKeysAfterUpload, new UserOption()
                                                            {
                                                                Type = CanvasUserOptionDataTypes.BooleanType,
                                                                Optionname = Options.ClearKeysAfterUpload.ToString(),
                                                                Intoption = 0,
                                                                IsDefault = true,
                                                                Category = UserOptionCategories.DocumentUpload,
                                                                LocalizeConstant = "STR_UC_CLEARDOCUMENTUPLOADTITLE",
                                                                ClientsVisibleIn = UnityFoundationClient.Client
                                                            });

            // WindowHeight and WindowWidth start at "0", which here means no saved size.
            _defaults.Add(Options.SaveWindowSize, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.SaveWindowSize.ToString(),
                                                          Intoption = 0,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.RacAdministration,
                                                          LocalizeConstant = "Save Window Size",
                                                          ClientsVisibleIn = UnityFoundationClient.RacAdministration,
                                                          Properties = new UserOptionPropertyList()
                                                                           {
                                                                               new UserOptionProperty() {PropertyName = "WindowHeight", PropertyValue = "0"},
                                                                               new UserOptionProperty(){PropertyName = "WindowWidth", PropertyValue = "0"}
                                                                           }
                                                      });

            // This IntType entry starts at 0, so GetValue gives "0". SetValue parses with
            // Convert.ToInt64: "3" stores 3, " 3 " also stores 3, and "3.0" or "" throws
            // FormatException.
            _defaults.Add(Options.DefaultImageView, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.IntType,
                                                            Optionname = Options.DefaultImageView.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Document,
                                                            LocalizeConstant = "STR_UC_IMAGESCALEOPTIONS",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });


            // The "Value" property starts as the text "0", next to Intoption 0.
            // ToUserOptionModel(5) on this entry gives one property model, with UserId 5,
            // OptionName "CheckForNewMail", PropertyName "Value" and PropertyValue "0".
            _defaults.Add(Options.CheckForNewMail, new UserOption()
                                                                 {
                                                                     Type = CanvasUserOptionDataTypes.BooleanType,
                                                                     Optionname = Options.CheckForNewMail.ToString(),
                                                                     Intoption = 0,
                                                                     IsDefault = true,
                                                                     Category = UserOptionCategories.GeneralSettings,
                                                                     LocalizeConstant = "STR_UC_REFRESHINTERNALMAIL",
                                                                     ClientsVisibleIn = UnityFoundationClient.Client,
                                                                     Properties = new UserOptionPropertyList()
                                                                                      {
                                                                                          new UserOptionProperty() {PropertyName = "Value", PropertyValue = "0"}
                                                                                      }
                                                                 });

            // This IntType starts at 3, so GetValue gives "3" and ToUserOptionModel copies 3 into
            // IntOption. Nothing here limits the range: SetValue accepts any long, negative values
            // included.
            _defaults.Add(Options.AutoDisplayKeywords, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.IntType,
                                                               Optionname = Options.AutoDisplayKeywords.ToString(),
                                                               Intoption = 3,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Document,
                                                               LocalizeConstant = "STR_UC_AUTODISPKW_OPTIONS",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // GetValue gives "0" for this Document boolean. A session copy from GetOptions keeps
            // Intoption 0 and IsDefault true until SetOption evicts the cache and the reload finds
            // a stored row with this exact name.
            _defaults.Add(Options.AutoSaveTransforms, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.AutoSaveTransforms.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Document,
                                                               LocalizeConstant = "STR_UC_AUTOSAVETRANSFORM",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // This BooleanType default stores 9 in Intoption. GetValue returns "9", and SetValue
            // can only write 0 or 1 back.
            _defaults.Add(Options.AutoSaveEform, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.AutoSaveEform.ToString(),
                                                         Intoption = 9,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.MedicalRecords,
                                                         LocalizeConstant = "Auto Save Eform",
                                                         ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                     });



            // This IntType starts at 2 and is visible to the MedicalRecordsManagement flag.
            // GetDefaultOptions lists it only for client values with those bits. GetOptions merges
            // every default without looking at ClientsVisibleIn, so every session list carries it.
            _defaults.Add(Options.ChartTabsPosition, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.ChartTabsPosition.ToString(),
                                                             Intoption = 2,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.MedicalRecords,
                                                             LocalizeConstant = "ChartTabsPosition",
                                                             ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                         });

            // Category and ClientsVisibleIn both use RacAdministration. The underscore in the
            // member name is kept, so Optionname is "RAC_ChartFilterCode", and GetOption must be
            // given exactly that text.
            _defaults.Add(Options.RAC_ChartFilterCode, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.IntType,
                                                               Optionname = Options.RAC_ChartFilterCode.ToString(),
                                                               Intoption = 1,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.RacAdministration,
                                                               LocalizeConstant = "RAC_ChartFilterCode",
                                                               ClientsVisibleIn = UnityFoundationClient.RacAdministration
                                                           });

            // A Workflow-category boolean that starts at 0. GetOption(session,
            // "wfallowmultinstance") throws unless a stored row has that exact spelling, because
            // the lookup compares names with ordinal equality.
            _defaults.Add(Options.WFAllowMultInstance, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WFAllowMultInstance.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Workflow,
                                                               LocalizeConstant = "STR_WF_ALLOW_MULT_LAYOUT_INST",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // GetValue gives "0". ToPolicyOptionModel(7) on this entry gives a model with PolicyId
            // 7, DataType BooleanType and IntOption 0, and it returns before the property step
            // because Properties is null.
            _defaults.Add(Options.WFOpenInNewWindow, new UserOption()
                                                                                  {
                                                                                      Type = CanvasUserOptionDataTypes.BooleanType,
                                                                                      Optionname = Options.WFOpenInNewWindow.ToString(),
                                                                                      Intoption = 0,
                                                                                      IsDefault = true,
                                                                                      Category = UserOptionCategories.Workflow,
                                                                                      LocalizeConstant = "STR_UC_WF_USROPT_ALWAYS_DISPLAY_IN_NEW_WINDOW",
                                                                                      ClientsVisibleIn = UnityFoundationClient.Client
                                                                                  });

            // Starts on, so GetValue gives "1". The Printing category is shared with
            // SavedPrinterSettings and DefaultPrintRange, which use CharType and IntType instead
            // of BooleanType.
            _defaults.Add(Options.PrintHtmlViaBrowser, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.PrintHtmlViaBrowser.ToString(),
                                                           Intoption = 1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Printing,
                                                           LocalizeConstant = "STR_UC_PRINTHTMLVIABROWSER",
                                                           ClientsVisibleIn = UnityFoundationClient.Client
                                                       });

            // This IntType starts at 0 and is visible to MedicalRecordsManagement. Its
            // LocalizeConstant is the member name rather than an STR_ key, and the model methods
            // copy it unchanged.
            _defaults.Add(Options.ChartDocumentsStyle, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.IntType,
                                                               Optionname = Options.ChartDocumentsStyle.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.MedicalRecords,
                                                               LocalizeConstant = "ChartDocumentsStyle",
                                                               ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                           });


            // Starts off. Like the other MedicalRecordsManagement entries, it reaches every
            // session list through GetOptions even when the client never shows it, so SetOption
            // finds it and can save it for any user.
            _defaults.Add(Options.EndOfDocListPrompt, new UserOption()
                                                          {
                                                              Type = CanvasUserOptionDataTypes.BooleanType,
                                                              Optionname = Options.EndOfDocListPrompt.ToString(),
                                                              Intoption = 0,
                                                              IsDefault = true,
                                                              Category = UserOptionCategories.MedicalRecords,
                                                              LocalizeConstant = "EndOfDocListPrompt",
                                                              ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                          });

            // Starts on, so GetValue gives "1". SetOption with "0" stores 0 without calling
            // Convert.ToBoolean, because the test for "0" ends the expression before that call.
            _defaults.Add(Options.EnableFileAutPreview, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.EnableFileAutPreview.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.DocumentUpload,
                                                            LocalizeConstant = "STR_UC_ENABLEFILEAUTOPREVIEW",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // GetValue gives "0". This entry and the two after it share the Workflow category and
            // Client visibility but start at different values: 0 here, 1 in the next entry and 0
            // in the one after.
            _defaults.Add(Options.WFPersistInboxFilter, new UserOption()
                                                            {
                                                                Type = CanvasUserOptionDataTypes.BooleanType,
                                                                Optionname = Options.WFPersistInboxFilter.ToString(),
                                                                Intoption = 0,
                                                                IsDefault = true,
                                                                Category = UserOptionCategories.Workflow,
                                                                LocalizeConstant = "STR_RC_UC_WF_USROPT_ENABLE_PERSISTANT_INBOX_FILTER",
                                                                ClientsVisibleIn = UnityFoundationClient.Client
                                                            });
            // Of the three filter entries, this is the one that starts on. GetValue gives "1", and
            // Clone carries that 1 into every session copy that GetOptions fills in.
            _defaults.Add(Options.WFRemInboxCtxFilter, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WFRemInboxCtxFilter.ToString(),
                                                               Intoption = 1,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Workflow,
                                                               LocalizeConstant = "STR_RC_UC_WF_USROPT_ENABLE_INBOX_PERSISTANT_FILTER",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });


            // GetValue gives "0". For this type SetValue only ever stores 0 or 1, so a caller that
            // needs a bool can compare GetValue() with "1" once a value has gone through SetValue.
            _defaults.Add(Options.WFRemRelateCtxFilter, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WFRemRelateCtxFilter.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Workflow,
                                                               LocalizeConstant = "STR_RC_UC_WF_USROPT_ENABLE_WORKFOLDER_PERSISTANT_FILTER",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });


            // Starts off, with MedicalRecordsManagement visibility. Its LocalizeConstant repeats
            // the member name as plain text, and no code here translates it.
            _defaults.Add(Options.AutoSaveZoomArea, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.AutoSaveZoomArea.ToString(),
                                                         Intoption = 0,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.MedicalRecords,
                                                         LocalizeConstant = "AutoSaveZoomArea",
                                                         ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                     });


            // A Workview-category boolean that starts at 0. SetOption with "True" stores 1 and
            // with "false" stores 0, because Convert.ToBoolean ignores case.
            _defaults.Add(Options.WVShowLkpFltrWindow, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WVShowLkpFltrWindow.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = false,
                                                               Category = UserOptionCategories.Workview,
                                                               LocalizeConstant = "STR_UC_WV_USER_OBJ_OPT_SHOWLKPFLTR",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // This default's single property has a name but no value set.
            _defaults.Add(Options.WFStartupView, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.IntType,
                                                         Optionname = Options.WFStartupView.ToString(),
                                                         Intoption = 1,
                                                         IsDefault = false,
                                                         Category = UserOptionCategories.Workflow,
                                                         LocalizeConstant = "STR_WF_STARTUP_DISPLAY_OPTIONS",
                                                         ClientsVisibleIn = UnityFoundationClient.Client,
                                                         Properties = new UserOptionPropertyList()
                                                                          {
                                                                                  new UserOptionProperty(){PropertyName = "0"}
                                                                          }
                                                     });

            // This value comes from configuration through getDefaultAutoDisplayTaskPaneValue, and
            // is read once when the type is loaded.
            _defaults.Add(Options.AutoDisplayTaskPane, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.IntType,
                                                               Optionname = Options.AutoDisplayTaskPane.ToString(),
                                                               Intoption = getDefaultAutoDisplayTaskPaneValue(),
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.Document,
                                                               LocalizeConstant = "STR_UC_AUTODISP_NOTES",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // Starts on, so GetValue gives "1". Turning it off through SetOption takes "0" or
            // "false"; "off" throws FormatException and nothing is saved.
            _defaults.Add(Options.EnableAnimations, new UserOption()
            {
                Type = CanvasUserOptionDataTypes.BooleanType,
                Optionname = Options.EnableAnimations.ToString(),
                Intoption = 1,
                IsDefault = true,
                Category = UserOptionCategories.GeneralSettings,
                LocalizeConstant = "STR_UC_ENABLEANIMATIONS",
                ClientsVisibleIn = UnityFoundationClient.Client
            });

            // Starts off and is marked Hidden, which keeps it out of GetDefaultOptions for client
            // values without those bits. GetOption still finds it, because GetOptions adds every
            // default to the session list whatever its visibility.
            _defaults.Add(Options.WVObjectViewerDebug, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WVObjectViewerDebug.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = false,
                                                               Category = UserOptionCategories.Workview,
                                                               LocalizeConstant = "WVObjectViewerDebug",
                                                               ClientsVisibleIn = UnityFoundationClient.Hidden
                                                           });

            // GetValue gives "0". ToUserOptionModel(42) on the session copy gives UserId 42, Name
            // "UseOBAToDisplayOLE", IntOption 0 and IsDefault true. Category and LocalizeConstant
            // are null there, because Clone leaves them unset.
            _defaults.Add(Options.UseOBAToDisplayOLE, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.UseOBAToDisplayOLE.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Document,
                                                            LocalizeConstant = "STR_UC_OPEN_OLE_DOCS_WITH_OBA",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts on, so GetValue gives "1". It shares the DocumentSeparation category with the
            // DocSplit entries and with BatchSplitDispMode further down.
            _defaults.Add(Options.DocSplitThumbZoomOn, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.DocSplitThumbZoomOn.ToString(),
                                                               Intoption = 1,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.DocumentSeparation,
                                                               LocalizeConstant = "STR_UC_TOGGLETHUMBNAILZOOM",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // Starts off in GeneralSettings. The Where in GetDefaultOptions keeps it for any
            // client value that holds every bit of the Client flag.
            _defaults.Add(Options.GroupCaseSensitive, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.GroupCaseSensitive.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = true,
                                                               Category = UserOptionCategories.GeneralSettings,
                                                               LocalizeConstant = "STR_UC_CASE_SENSITIVE_SORT_GROUP",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // GetValue gives "0". The DocumentUpload category groups it with ShowDocAfterUpload,
            // ShowAfterUploadTrue, ClearKeysAfterUpload, EnableFileAutPreview and
            // ExpandOptionsPanel.
            _defaults.Add(Options.DeleteAfterUpload, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.DeleteAfterUpload.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = false,
                                                             Category = UserOptionCategories.DocumentUpload,
                                                             LocalizeConstant = "STR_UC_DELETEFILEDAFTERIMPORT",
                                                             ClientsVisibleIn = UnityFoundationClient.Client
                                                         });

            // Starts off in DocumentUpload. GetValue gives "0", and SetValue("1") on a session
            // copy stores 1 there, while this static entry keeps 0.
            _defaults.Add(Options.ExpandOptionsPanel, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.ExpandOptionsPanel.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = false,
                                                             Category = UserOptionCategories.DocumentUpload,
                                                             LocalizeConstant = "STR_UC_EXPANDOPTIONSPANELBYDEFAULT",
                                                             ClientsVisibleIn = UnityFoundationClient.Client
                                                         });

            // Signatures is used by this entry alone among the defaults. GetValue gives "0" until
            // the user saves a value.
            _defaults.Add(Options.PromptWithSignature, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.PromptWithSignature.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Signatures,
                                                             LocalizeConstant = "STR_UC_SHOWSIGNATUREUSEROPTION",
                                                             ClientsVisibleIn = UnityFoundationClient.Client
                                                         });

            // Starts on, so GetValue gives "1". Its visibility is the Afrm flag, so
            // GetDefaultOptions lists it only for client values that contain those bits.
            _defaults.Add(Options.AFRMPromptTransition, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.AFRMPromptTransition.ToString(),
                                                             Intoption = 1,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMPromptTransition",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });

            // GetValue gives "0". With Afrm visibility it is missing from GetDefaultOptions for
            // client values without that flag, yet present in every session list that GetOptions
            // builds.
            _defaults.Add(Options.AFRMPrmptTransClose, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.AFRMPrmptTransClose.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = false,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMPrmptTransClose",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });

            // Starts on, so GetValue gives "1". SetValue("False") stores 0, and SetValue("FALSE")
            // does the same, because the boolean parse ignores case.
            _defaults.Add(Options.AFRMPromptException, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.AFRMPromptException.ToString(),
                                                             Intoption = 1,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMPromptException",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });

            // This IntType starts at 0, with Afrm visibility. SetValue accepts signed text, so
            // "-2" stores -2 and GetValue then gives "-2".
            _defaults.Add(Options.AFRMDfltProcessGroup, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.AFRMDfltProcessGroup.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMDfltProcessGroup",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });

            // This IntType starts at 0. AFRMDefaultPeriodIDs further down is a separate CharType
            // entry with its own name, so the two are read and saved independently.
            _defaults.Add(Options.AFRMDefaultPeriod, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.AFRMDefaultPeriod.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMDefaultPeriod",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });

            // Starts on, so GetValue gives "1". Clone copies that 1 into each session copy. A user
            // who turns it off through SetOption changes only their own saved row, never this
            // entry.
            _defaults.Add(Options.WFInboxAutoFeedNotif, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFInboxAutoFeedNotif.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_RC_UC_WF_USROPT_ENABLE_AUTOFEED_INBOX_NOTIF",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });


            // Starts off in Workflow. SetValue("2") throws FormatException, because only "0", "1"
            // and the words true and false, in any case, are accepted for BooleanType.
            _defaults.Add(Options.WFAutoEnableAutoWork, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFAutoEnableAutoWork.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_RC_UC_WF_USROPT_AUTO_ENABLE_AUTOWORK",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts on, so GetValue gives "1". A stored row named exactly "WFConfirmLayoutClose"
            // replaces this default in GetOptions; a row spelled with other casing does not match,
            // and the default is added beside it.
            _defaults.Add(Options.WFConfirmLayoutClose, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFConfirmLayoutClose.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_RC_UC_WF_USROPT_CONFIRM_LAYOUT_CLOSE",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts on, so GetValue gives "1". ToUserOptionModel on the static entry copies the
            // STR_ localize key; on a session copy from GetOptions that key is null.
            _defaults.Add(Options.WFTaskExecSuccNotif, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFTaskExecSuccNotif.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_UC_WF_NOTIFY_SUCC_TASK",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // This IntType starts at 0, with Roi category and visibility. SetValue("4") stores 4,
            // and GetValue then gives "4".
            _defaults.Add(Options.ROIDefaultView, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.IntType,
                                                         Optionname = Options.ROIDefaultView.ToString(),
                                                         Intoption = 0,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.Roi,
                                                         LocalizeConstant = "ROIDefaultView",
                                                         ClientsVisibleIn = UnityFoundationClient.Roi
                                                     });

            // Starts on, so GetValue gives "1". No Usernum is set here, so a session copy carries
            // whatever Usernum the row object starts with until SetOption overwrites it with the
            // user's id.
            _defaults.Add(Options.WFAutoQSelFirstItem, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFAutoQSelFirstItem.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_RC_UC_WF_USROPT_AUTO_SEL_FIRST_QUEUE_ITEM",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });


            // Starts on in the Roi group. GetValue gives "1", and SetValue("0") stores 0 without
            // calling the boolean parse.
            _defaults.Add(Options.ROIPrmptDocTypeDel, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.ROIPrmptDocTypeDel.ToString(),
                                                          Intoption = 1,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Roi,
                                                          LocalizeConstant = "ROIPrmptDocTypeDel",
                                                          ClientsVisibleIn = UnityFoundationClient.Roi
                                                      });

            // This IntType starts at 1 in the Roi group. ToUserOptionModel copies 1 into IntOption
            // and IntType into DataType.
            _defaults.Add(Options.ROIVPDThumbnailSize, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.ROIVPDThumbnailSize.ToString(),
                                                             Intoption = 1,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Roi,
                                                             LocalizeConstant = "ROIVPDThumbnailSize",
                                                             ClientsVisibleIn = UnityFoundationClient.Roi
                                                         });

            // Starts on in the Roi group, so GetValue gives "1". SetValue(null) turns it off,
            // because Convert.ToBoolean treats null as false.
            _defaults.Add(Options.ROIVPDDThumbZoomOn, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.ROIVPDDThumbZoomOn.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Roi,
                                                            LocalizeConstant = "ROIVPDDThumbZoomOn",
                                                            ClientsVisibleIn = UnityFoundationClient.Roi
                                                        });

            // This entry is an IntType at 0 in the Roi group, while most Roi switches use
            // BooleanType. SetValue parses its text as a long, so "True" throws FormatException
            // for this option.
            _defaults.Add(Options.ROIAutoStartBatch, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.ROIAutoStartBatch.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Roi,
                                                             LocalizeConstant = "ROIAutoStartBatch",
                                                             ClientsVisibleIn = UnityFoundationClient.Roi
                                                         });

            // Starts off in the Roi group. GetOption for it returns the session copy itself, so a
            // change made on that object without SetOption stays in the cached list for the
            // session and is not saved by anything here.
            _defaults.Add(Options.ROIReleaseOnPayment, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.ROIReleaseOnPayment.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Roi,
                                                            LocalizeConstant = "ROIReleaseOnPayment",
                                                            ClientsVisibleIn = UnityFoundationClient.Roi
                                                        });

            // Starts on in the Roi group, so GetValue gives "1". SetOption with "false" saves 0
            // for the current user and then evicts the session cache.
            _defaults.Add(Options.ROIGetExtDocPrompt, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.ROIGetExtDocPrompt.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Roi,
                                                            LocalizeConstant = "ROIGetExtDocPrompt",
                                                            ClientsVisibleIn = UnityFoundationClient.Roi
                                                        });

            // Starts off in the Roi group. With Properties null, ToPolicyOptionModel on it returns
            // the model straight after the field copy.
            _defaults.Add(Options.ROIPrintBillRequest, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.ROIPrintBillRequest.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Roi,
                                                            LocalizeConstant = "ROIPrintBillRequest",
                                                            ClientsVisibleIn = UnityFoundationClient.Roi
                                                        });

            // Starts on, with ReportServices category and Hidden visibility. It is the only
            // default in ReportServices.
            _defaults.Add(Options.RSDashboardLayout, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.RSDashboardLayout.ToString(),
                                                         Intoption = 1,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.ReportServices,
                                                         LocalizeConstant = "RSDashboardLayout",
                                                         ClientsVisibleIn = UnityFoundationClient.Hidden
                                                     });

            // This IntType starts at 0. Its LocalizeConstant, STR_RC_GROUPBY, does not follow the
            // member name; the code copies it as written.
            _defaults.Add(Options.DocSplitDisplayMode, new UserOption()
                                                {
                                                    Type = CanvasUserOptionDataTypes.IntType,
                                                    Optionname = Options.DocSplitDisplayMode.ToString(),
                                                    Intoption = 0,
                                                    IsDefault = true,
                                                    Category = UserOptionCategories.DocumentSeparation,
                                                    LocalizeConstant = "STR_RC_GROUPBY",
                                                    ClientsVisibleIn = UnityFoundationClient.Client
                                                });

            // This IntType starts at 200. This entry and the width entry after it are separate
            // names, so each is saved and read on its own.
            _defaults.Add(Options.DocSplitThumbHeight, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.IntType,
                                                           Optionname = Options.DocSplitThumbHeight.ToString(),
                                                           Intoption = 200,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.DocumentSeparation,
                                                           LocalizeConstant = "STR_RC_THUMBNAIL_HEIGHT",
                                                           ClientsVisibleIn = UnityFoundationClient.Client
                                                       });

            // This IntType starts at 200, the same as the height entry above. SetValue("250")
            // stores 250, and GetValue then gives "250".
            _defaults.Add(Options.DocSplitThumbWidth, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.IntType,
                                                          Optionname = Options.DocSplitThumbWidth.ToString(),
                                                          Intoption = 200,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.DocumentSeparation,
                                                          LocalizeConstant = "STR_RC_THUMBNAIL_WIDTH",
                                                          ClientsVisibleIn = UnityFoundationClient.Client
                                                      });

            // This IntType starts at 500. TileThumbnailSize further down holds "500" as text in
            // its CustomW and CustomH properties, but the two entries are independent.
            _defaults.Add(Options.DocSplitCustomThumbH, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.IntType,
                                                            Optionname = Options.DocSplitCustomThumbH.ToString(),
                                                            Intoption = 500,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.DocumentSeparation,
                                                            LocalizeConstant = "STR_RC_CUSTOM_THUMBNAIL_HEIGHT",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // This IntType starts at 500, so GetValue gives "500". SetValue with text longer than
            // a long holds throws OverflowException.
            _defaults.Add(Options.DocSplitCustomThumbW, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.IntType,
                                                            Optionname = Options.DocSplitCustomThumbW.ToString(),
                                                            Intoption = 500,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.DocumentSeparation,
                                                            LocalizeConstant = "STR_RC_CUSTOM_THUMBNAIL_WIDTH",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts on in the Imaging category, so GetValue gives "1". It is visible for client
            // values with the Client bits.
            _defaults.Add(Options.IndexReviewWarning, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.IndexReviewWarning.ToString(),
                                                          Intoption = 1,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Imaging,
                                                          LocalizeConstant = "STR_UC_ENABLE_INDEXING_REVIEW_WARNING",
                                                          ClientsVisibleIn = UnityFoundationClient.Client
                                                      });

            // Starts on in Imaging, so GetValue gives "1". SetValue("0") stores 0, and a later
            // GetValue gives "0".
            _defaults.Add(Options.BatchSplitSaveWarn, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.BatchSplitSaveWarn.ToString(),
                                                          Intoption = 1,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Imaging,
                                                          LocalizeConstant = "STR_UC_ENABLE_SAVE_CONFIRMATION",
                                                          ClientsVisibleIn = UnityFoundationClient.Client
                                                      });

            // Starts on in Imaging, the last of three consecutive Imaging booleans that begin at
            // 1.
            _defaults.Add(Options.BatchSplitRouteBatch, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.BatchSplitRouteBatch.ToString(),
                                                          Intoption = 1,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Imaging,
                                                          LocalizeConstant = "STR_UC_ROUTE_BATCH_AFTER_SAVING",
                                                          ClientsVisibleIn = UnityFoundationClient.Client
                                                      });

            // Starts on in Workflow, so GetValue gives "1". Its session copy reports IsDefault
            // true until a stored row takes its place.
            _defaults.Add(Options.WFEnableLCFindBox, new UserOption()
                                                            {
                                                                Type = CanvasUserOptionDataTypes.BooleanType,
                                                                Optionname = Options.WFEnableLCFindBox.ToString(),
                                                                Intoption = 1,
                                                                IsDefault = true,
                                                                Category = UserOptionCategories.Workflow,
                                                                LocalizeConstant = "STR_RC_UC_WF_ENABLE_LC_SEARCH",
                                                                ClientsVisibleIn = UnityFoundationClient.Client
                                                            });


            // Starts on in Workview, so GetValue gives "1". The next entry, in the same category,
            // starts off.
            _defaults.Add(Options.WVPrptBfrClsChldObjs, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.WVPrptBfrClsChldObjs.ToString(),
                                                           Intoption = 1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Workview,
                                                           LocalizeConstant = "STR_UC_WV_USER_OPT_PROMPTCLSCHIL",
                                                           ClientsVisibleIn = UnityFoundationClient.Client
                                                       });

            // Starts off in Workview, so GetValue gives "0". SetOption with "true" stores 1 for
            // the current user.
            _defaults.Add(Options.WVClsChldOnParCls, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.WVClsChldOnParCls.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Workview,
                                                             LocalizeConstant = "STR_UC_WV_USER_OPT_CLOSECHILDREN",
                                                             ClientsVisibleIn = UnityFoundationClient.Client
                                                         });

            // This IntType starts at 0, with MedicalRecordsManagement category and visibility.
            _defaults.Add(Options.MRMStartPage, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.IntType,
                                                           Optionname = Options.MRMStartPage.ToString(),
                                                           Intoption = 0,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.MedicalRecords,
                                                           LocalizeConstant = "MRMStartPage",
                                                           ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                       });

            // Its Category is Roi, but its ClientsVisibleIn is MedicalRecordsManagement.
            // GetDefaultOptions filters on ClientsVisibleIn only, so the category plays no part in
            // which clients receive it.
            _defaults.Add(Options.ROIPrmptVPDDocDel, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.ROIPrmptVPDDocDel.ToString(),
                                                           Intoption = 1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Roi,
                                                           LocalizeConstant = "ROIPrmptVPDDocDel",
                                                           ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                       });

            // This IntType starts at 2 in DocumentSeparation, so GetValue gives "2".
            _defaults.Add(Options.DocSplitZoomDelay, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.DocSplitZoomDelay.ToString(),
                                                             Intoption = 2,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.DocumentSeparation,
                                                             LocalizeConstant = "STR_UC_ZOOMING_DELAY",
                                                             ClientsVisibleIn = UnityFoundationClient.Client
                                                         });

            // Starts on and is marked Hidden, in the Forms category, which no other default uses.
            _defaults.Add(Options.GroupFormsByDtg, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.GroupFormsByDtg.ToString(),
                                                           Intoption = 1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Forms,
                                                           LocalizeConstant = "GroupFormsByDtg",
                                                           ClientsVisibleIn = UnityFoundationClient.Hidden
                                                       });

            // It shares the LocalizeConstant text "GroupFormsByDtg" with the entry above, but has
            // its own name and the DocumentTemplates category. The code here copies the constant
            // as written.
            _defaults.Add(Options.GroupTemplatesByDtg, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.GroupTemplatesByDtg.ToString(),
                                                           Intoption = 1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.DocumentTemplates,
                                                           LocalizeConstant = "GroupFormsByDtg",
                                                           ClientsVisibleIn = UnityFoundationClient.Hidden
                                                       });

            // No Charoption or IsDefault is set here. IsDefault becomes true at the end of the
            // constructor, and Charoption stays at whatever the data object starts with.
            _defaults.Add(Options.ROIFileSaveDir, new UserOption()
                                            {
                                                Type = CanvasUserOptionDataTypes.CharType,
                                                Optionname = Options.ROIFileSaveDir.ToString(),
                                                Category = UserOptionCategories.Roi,
                                                LocalizeConstant = "ROIFileSaveDir",
                                                ClientsVisibleIn = UnityFoundationClient.Roi
                                            });

            // This IntType starts at 2 in the Roi group, so GetValue gives "2".
            _defaults.Add(Options.ROIFileSaveType, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.IntType,
                                                           Optionname = Options.ROIFileSaveType.ToString(),
                                                           Intoption = 2,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Roi,
                                                           LocalizeConstant = "ROIFileSaveType",
                                                           ClientsVisibleIn = UnityFoundationClient.Roi
                                                       });

            // -1 is the stored default value for this int option; the int setting here is not
            // limited to 0 or above.
            _defaults.Add(Options.ROIDefaultFacility, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.IntType,
                                                           Optionname = Options.ROIDefaultFacility.ToString(),
                                                           Intoption = -1,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Roi,
                                                           LocalizeConstant = "ROIDefaultFacility",
                                                           ClientsVisibleIn = UnityFoundationClient.Roi
                                                       });

            // Starts on in the Roi group even though its enum value, 154, sits near the end of
            // Options. The dictionary key, not the number, ties it to its name.
            _defaults.Add(Options.ROICompletePrompt, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.ROICompletePrompt.ToString(),
                                                          Intoption = 1,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Roi,
                                                          LocalizeConstant = "ROICompletePrompt",
                                                          ClientsVisibleIn = UnityFoundationClient.Roi
                                                      });

            // Starts on with MedicalRecordsManagement visibility, so GetValue gives "1".
            _defaults.Add(Options.MRMShowTxHeader, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.MRMShowTxHeader.ToString(),
                                                         Intoption = 1,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.MedicalRecords,
                                                         LocalizeConstant = "MRMShowTxHeader",
                                                         ClientsVisibleIn = UnityFoundationClient.MedicalRecordsManagement
                                                     });

            // This IntType starts at 0. This entry and the five after it share one category and
            // one client flag, so GetDefaultOptions returns all six or none of them.
            _defaults.Add(Options.CentSearchBy, new UserOption()
                                                    {
                                                        Type = CanvasUserOptionDataTypes.IntType,
                                                        Optionname = Options.CentSearchBy.ToString(),
                                                        Intoption = 0,
                                                        IsDefault = true,
                                                        Category = UserOptionCategories.Centricity,
                                                        LocalizeConstant = "CentSearchBy",
                                                        ClientsVisibleIn = UnityFoundationClient.Centricity
                                                    });

            // This IntType starts at 0, so GetValue gives "0". SetValue("1") stores 1.
            _defaults.Add(Options.CentSearchMethod, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.IntType,
                                                         Optionname = Options.CentSearchMethod.ToString(),
                                                         Intoption = 0,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.Centricity,
                                                         LocalizeConstant = "CentSearchMethod",
                                                         ClientsVisibleIn = UnityFoundationClient.Centricity
                                                     });

            // A CharType that starts as an empty string, so GetValue gives "". SetValue stores any
            // text as given without parsing, so it never throws for this type.
            _defaults.Add(Options.CentSearchLocation, new UserOption()
                                                   {
                                                       Type = CanvasUserOptionDataTypes.CharType,
                                                       Optionname = Options.CentSearchLocation.ToString(),
                                                       Charoption = String.Empty,
                                                       IsDefault = true,
                                                       Category = UserOptionCategories.Centricity,
                                                       LocalizeConstant = "CentSearchLocation",
                                                       ClientsVisibleIn = UnityFoundationClient.Centricity
                                                   });

            // Starts on, so GetValue gives "1". It is the one boolean in its group of six that
            // begins on.
            _defaults.Add(Options.CentSearchActiveOnly, new UserOption()
                                                    {
                                                        Type = CanvasUserOptionDataTypes.BooleanType,
                                                        Optionname = Options.CentSearchActiveOnly.ToString(),
                                                        Intoption = 1,
                                                        IsDefault = true,
                                                        Category = UserOptionCategories.Centricity,
                                                        LocalizeConstant = "CentSearchActiveOnly",
                                                        ClientsVisibleIn = UnityFoundationClient.Centricity
                                                    });

            // A CharType that starts empty. SetValue("abc") stores "abc", and GetValue then
            // returns it unchanged.
            _defaults.Add(Options.CentSearchValue, new UserOption()
                                                   {
                                                       Type = CanvasUserOptionDataTypes.CharType,
                                                       Optionname = Options.CentSearchValue.ToString(),
                                                       Charoption = String.Empty,
                                                       IsDefault = true,
                                                       Category = UserOptionCategories.Centricity,
                                                       LocalizeConstant = "CentSearchValue",
                                                       ClientsVisibleIn = UnityFoundationClient.Centricity
                                                   });

            // Starts off, so GetValue gives "0". It is the last of the six entries that share this
            // client flag.
            _defaults.Add(Options.CentSaveSettings, new UserOption()
                                                    {
                                                        Type = CanvasUserOptionDataTypes.BooleanType,
                                                        Optionname = Options.CentSaveSettings.ToString(),
                                                        Intoption = 0,
                                                        IsDefault = true,
                                                        Category = UserOptionCategories.Centricity,
                                                        LocalizeConstant = "CentSaveSettings",
                                                        ClientsVisibleIn = UnityFoundationClient.Centricity
                                                    });

            // Starts on with Foundation visibility, like ConfirmExit, so GetValue gives "1".
            _defaults.Add(Options.HideBlankPages, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.HideBlankPages.ToString(),
                                               Intoption = 1,
                                               IsDefault = true,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "STR_UC_HIDE_BLANK_PAGES",
                                               ClientsVisibleIn = UnityFoundationClient.Foundation
                                           });

            // Starts on with Afrm visibility, so GetValue gives "1".
            _defaults.Add(Options.AFRMPromptSaveLayout, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.AFRMPromptSaveLayout.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Afrm,
                                                            LocalizeConstant = "AFRMPromptSaveLayout",
                                                            ClientsVisibleIn = UnityFoundationClient.Afrm
                                                        });

            // Starts on with Afrm visibility, so GetValue gives "1". SetValue("0") turns it off.
            _defaults.Add(Options.AFRMPromptRvrtLayout, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.AFRMPromptRvrtLayout.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Afrm,
                                                            LocalizeConstant = "AFRMPromptRvrtLayout",
                                                            ClientsVisibleIn = UnityFoundationClient.Afrm
                                                        });

            // A CharType that starts empty, with Afrm visibility. The text is stored and returned
            // as given, so any list format inside it is up to the callers.
            _defaults.Add(Options.AFRMDefaultPeriodIDs, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.CharType,
                                                            Optionname = Options.AFRMDefaultPeriodIDs.ToString(),
                                                            Charoption = String.Empty,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Afrm,
                                                            LocalizeConstant = "AFRMDefaultPeriodIDs",
                                                            ClientsVisibleIn = UnityFoundationClient.Afrm
                                                        });

            // Starts off in Workview, so GetValue gives "0". SetOption with "1" stores 1.
            _defaults.Add(Options.WVRespMenuStyle, new UserOption()
                                                            {
                                                                Type = CanvasUserOptionDataTypes.BooleanType,
                                                                Optionname = Options.WVRespMenuStyle.ToString(),
                                                                Intoption = 0,
                                                                IsDefault = false,
                                                                Category = UserOptionCategories.Workview,
                                                                LocalizeConstant = "STR_UC_WV_USER_OBJ_OPT_RESPONSIVEMENUSTYLE",
                                                                ClientsVisibleIn = UnityFoundationClient.Client
                                                            });

            // Starts off in Workflow, so GetValue gives "0".
            _defaults.Add(Options.WFDispInboxToolbar, new UserOption()
                                                                {
                                                                    Type = CanvasUserOptionDataTypes.BooleanType,
                                                                    Optionname = Options.WFDispInboxToolbar.ToString(),
                                                                    Intoption = 0,
                                                                    IsDefault = false,
                                                                    Category = UserOptionCategories.Workflow,
                                                                    LocalizeConstant = "STR_WF_DISP_INBOX_TOOLBAR",
                                                                    ClientsVisibleIn = UnityFoundationClient.Client
                                                                });

            // Starts on, so GetValue gives "1". Its session copy still reports IsDefault true,
            // because GetOptions sets that on every clone it adds.
            _defaults.Add(Options.WFShowAssignToColumn, new UserOption()
                                                                     {
                                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                                         Optionname = Options.WFShowAssignToColumn.ToString(),
                                                                         Intoption = 1,
                                                                         IsDefault = false,
                                                                         Category = UserOptionCategories.Workflow,
                                                                         LocalizeConstant = "STR_WF_SHOW_ASSIGNTO_FOR_LBQUEUE",
                                                                         ClientsVisibleIn = UnityFoundationClient.Client
                                                                     });

            // Starts off in Workflow, so GetValue gives "0".
            _defaults.Add(Options.WFShowHiddenQueues, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.WFShowHiddenQueues.ToString(),
                                                           Intoption = 0,
                                                           IsDefault = false,
                                                           Category = UserOptionCategories.Workflow,
                                                           LocalizeConstant = "STR_WF_SHOW_HIDDEN_QUEUES",
                                                           ClientsVisibleIn = UnityFoundationClient.Client
                                                       });

            // Starts on with Afrm visibility, so GetValue gives "1".
            _defaults.Add(Options.AFRMEmImpAttachFiles, new UserOption()
                                                                        {
                                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                                            Optionname = Options.AFRMEmImpAttachFiles.ToString(),
                                                                            Intoption = 1,
                                                                            IsDefault = true,
                                                                            Category = UserOptionCategories.Afrm,
                                                                            LocalizeConstant = "AFRMEmImpAttachFiles",
                                                                            ClientsVisibleIn = UnityFoundationClient.Afrm
                                                                        });

            // Starts on in Workflow, so GetValue gives "1".
            _defaults.Add(Options.WFLaunchWorkflow, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WFLaunchWorkflow.ToString(),
                                                            Intoption = 1,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workflow,
                                                            LocalizeConstant = "STR_UC_LAUNCH_WORKFLOW_LAYOUT",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off with Afrm visibility, so GetValue gives "0".
            _defaults.Add(Options.AFRMImageRenderPDFs, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.AFRMImageRenderPDFs.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Afrm,
                                                            LocalizeConstant = "AFRMImageRenderPDFs",
                                                            ClientsVisibleIn = UnityFoundationClient.Afrm
                                                        });

            // Starts off in Workflow, so GetValue gives "0". SetValue("true") stores 1.
            _defaults.Add(Options.WFAutoSelectFirstRel, new UserOption()
                                                           {
                                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                                               Optionname = Options.WFAutoSelectFirstRel.ToString(),
                                                               Intoption = 0,
                                                               IsDefault = false,
                                                               Category = UserOptionCategories.Workflow,
                                                               LocalizeConstant = "STR_UC_WF_USROPT_AUTOSEL_FIRST_REL_ITEM",
                                                               ClientsVisibleIn = UnityFoundationClient.Client
                                                           });

            // This IntType starts at 0 in DocumentSeparation, so GetValue gives "0".
            _defaults.Add(Options.BatchSplitDispMode, new UserOption()
                                                {
                                                    Type = CanvasUserOptionDataTypes.IntType,
                                                    Optionname = Options.BatchSplitDispMode.ToString(),
                                                    Intoption = 0,
                                                    IsDefault = true,
                                                    Category = UserOptionCategories.DocumentSeparation,
                                                    LocalizeConstant = "STR_UC_DISPLAY_MODE",
                                                    ClientsVisibleIn = UnityFoundationClient.Client
                                                });

            // Starts off in Document, so GetValue gives "0".
            _defaults.Add(Options.HideAnnotations, new UserOption()
                                       {
                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                           Optionname = Options.HideAnnotations.ToString(),
                                           Intoption = 0,
                                           IsDefault = true,
                                           Category = UserOptionCategories.Document,
                                           LocalizeConstant = "STR_UC_HIDEANNOTATIONS",
                                           ClientsVisibleIn = UnityFoundationClient.Client
                                       });

            // Starts off in Document, so GetValue gives "0". It is visible for client values with
            // the Client bits.
            _defaults.Add(Options.DisableGoogleViewer, new UserOption()
                                                   {
                                                       Type = CanvasUserOptionDataTypes.BooleanType,
                                                       Optionname = Options.DisableGoogleViewer.ToString(),
                                                       Intoption = 0,
                                                       IsDefault = true,
                                                       Category = UserOptionCategories.Document,
                                                       LocalizeConstant = "STR_UC_DISABLE_GOOGLE_VIEWER",
                                                       ClientsVisibleIn = UnityFoundationClient.Client
                                                   });

            // Colours are given as #AARRGGBB hex strings, where the first byte is alpha. For
            // example, "#80FFFF00" is yellow at alpha 0x80 = 128 of 255, and "#00FFFFFF" is fully
            // transparent. LineWidth and FontSize are decimal text.
            _defaults.Add(Options.PRVLine, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVLine.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_LINE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // A CharType with an empty Charoption, so GetValue gives "" and the settings live in
            // its two properties. ToUserOptionModel on it yields two property models, "LineColor"
            // and "LineWidth", each carrying this option's name.
            _defaults.Add(Options.PRVPenHL, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVPenHL.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_PENHL",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#80FFFF00" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // It has the same two property names and values as PRVLine. The entries are
            // independent, so saving one for a user leaves the other as it is.
            _defaults.Add(Options.PRVArrow, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVArrow.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_ARROW",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // Three properties: the line pair plus FillColor. ToPolicyOptionModel(3) on it adds
            // three PolicyOptionPropertyModel items, each with PolicyId 3 and OptionName
            // "PRVCloud".
            _defaults.Add(Options.PRVCloud, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVCloud.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_CLOUD",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" }
                                                                }
                                        });

            // The same two line properties as PRVArrow. GetValue gives "", because the value
            // column is empty.
            _defaults.Add(Options.PRVDoubleArrow, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVDoubleArrow.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_DOUBLEARROW",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // The line pair plus FillColor, with the same three values as PRVCloud.
            _defaults.Add(Options.PRVEllipse, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVEllipse.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_ELLIPSE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" }
                                                                }
                                        });

            // Its LocalizeConstant is the FREEHAND key rather than one built from the member name.
            // It has two line properties.
            _defaults.Add(Options.PRVPen, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.CharType,
                                                            Optionname = Options.PRVPen.ToString(),
                                                            Charoption = String.Empty,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.PlanReviewViewer,
                                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_FREEHAND",
                                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // Two line properties, with the same values as PRVLine.
            _defaults.Add(Options.PRVImage, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVImage.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_IMAGE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // The text-bearing markups add font properties on top of the line and fill ones.
            // IsFontBold and IsFontItalic use "0"/"1" as text.
            _defaults.Add(Options.PRVLeaderLine, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVLeaderLine.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_LEADERLINE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" },
                                                                    new UserOptionProperty() { PropertyName = "TextColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "FontName", PropertyValue = "Verdana" },
                                                                    new UserOptionProperty() { PropertyName = "FontSize", PropertyValue = "12.0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontBold", PropertyValue = "0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontItalic", PropertyValue = "0" }
                                                                }
                                        });

            // It has the same eight properties, in the same order and with the same values, as
            // PRVLeaderLine, so ToUserOptionModel adds eight property models.
            _defaults.Add(Options.PRVText, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVText.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_TEXT",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" },
                                                                    new UserOptionProperty() { PropertyName = "TextColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "FontName", PropertyValue = "Verdana" },
                                                                    new UserOptionProperty() { PropertyName = "FontSize", PropertyValue = "12.0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontBold", PropertyValue = "0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontItalic", PropertyValue = "0" }
                                                                }
                                        });

            // Two line properties and no FillColor, so its model carries two property entries.
            _defaults.Add(Options.PRVPolyline, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVPolyline.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_POLYLINE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" }
                                                                }
                                        });

            // Three properties: the line pair plus FillColor.
            _defaults.Add(Options.PRVRectangle, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVRectangle.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_RECTANGLE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" }
                                                                }
                                        });

            // It uses the same three property names as PRVRectangle, but LineWidth is "9.0" and
            // both colour texts differ from the plain rectangle's.
            _defaults.Add(Options.PRVRectangleHL, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVRectangleHL.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_RECTANGLEHL",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#00FFFFFF" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "9.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#80FFFF00" }
                                                                }
                                        });

            // A single MeasureUnits property with the text "1"; the value column stays empty.
            _defaults.Add(Options.PRVMeasure, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVMeasure.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_MEASURE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "MeasureUnits", PropertyValue = "1" }
                                                                }
                                        });

            // A single PRVCompareMode property with the text "1", and an empty Charoption.
            _defaults.Add(Options.PRVComparison, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVComparison.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_COMPARESETTINGS_MODE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "PRVCompareMode", PropertyValue = "1" }
                                                                }
                                        });

            // Seven properties: the line pair followed by the text and font set, with no
            // FillColor. PRVAreaMeasure further down repeats them and adds a FillColor last.
            _defaults.Add(Options.PRVLineMeasure, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVLineMeasure.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_LINEMEASURE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "TextColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "FontName", PropertyValue = "Verdana" },
                                                                    new UserOptionProperty() { PropertyName = "FontSize", PropertyValue = "12.0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontBold", PropertyValue = "0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontItalic", PropertyValue = "0" }
                                                                }
                                        });

            // Three properties: the line pair plus FillColor.
            _defaults.Add(Options.PRVPolyShape, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVPolyShape.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_POLYSHAPE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" }
                                                                }
                                        });

            // Three properties, with the same names and values as PRVPolyShape.
            _defaults.Add(Options.PRVPolyCloud, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVPolyCloud.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_POLYCLOUD",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#00FFFFFF" }
                                                                }
                                        });

            // This entry reuses the line-measure localize constant and adds a FillColor after the
            // font properties.
            _defaults.Add(Options.PRVAreaMeasure, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVAreaMeasure.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_MARKUPSETTINGS_LINEMEASURE",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "LineColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "LineWidth", PropertyValue = "1.0" },
                                                                    new UserOptionProperty() { PropertyName = "TextColor", PropertyValue = "#FFFF0000" },
                                                                    new UserOptionProperty() { PropertyName = "FontName", PropertyValue = "Verdana" },
                                                                    new UserOptionProperty() { PropertyName = "FontSize", PropertyValue = "12.0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontBold", PropertyValue = "0" },
                                                                    new UserOptionProperty() { PropertyName = "IsFontItalic", PropertyValue = "0" },
                                                                    new UserOptionProperty() { PropertyName = "FillColor", PropertyValue = "#80FFFF00" }
                                                               }
                                        });

            // Starts on with Foundation visibility, so GetValue gives "1".
            _defaults.Add(Options.CloseMSGStandalone, new UserOption()
                                                                {
                                                                    Type = CanvasUserOptionDataTypes.BooleanType,
                                                                    Optionname = Options.CloseMSGStandalone.ToString(),
                                                                    Intoption = 1,
                                                                    IsDefault = true,
                                                                    Category = UserOptionCategories.Document,
                                                                    LocalizeConstant = "STR_UC_CLOSE_MSG",
                                                                    ClientsVisibleIn = UnityFoundationClient.Foundation
                                                                });

            // Starts on with Foundation visibility, so GetValue gives "1".
            _defaults.Add(Options.OpenEmailAsImage, new UserOption()
                                                            {
                                                                Type = CanvasUserOptionDataTypes.BooleanType,
                                                                Optionname = Options.OpenEmailAsImage.ToString(),
                                                                Intoption = 1,
                                                                IsDefault = true,
                                                                Category = UserOptionCategories.Document,
                                                                LocalizeConstant = "STR_UC_OPEN_EMAIL_AS_IMAGES",
                                                                ClientsVisibleIn = UnityFoundationClient.Foundation
                                                            });


            // A CharType with an empty value, whose four properties hold numbers as text. Property
            // values are strings, so callers parse "300" and "500" themselves; nothing in this
            // class reads them.
            _defaults.Add(Options.TileThumbnailSize, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.TileThumbnailSize.ToString(),
                                            Charoption = String.Empty,
                                            IsDefault = true,
                                            Category = UserOptionCategories.GeneralSettings,
                                            LocalizeConstant = "STR_RC_THUMBNAIL_VIEWER",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "Width", PropertyValue = "300" },
                                                                    new UserOptionProperty() { PropertyName = "Height", PropertyValue = "300" },
                                                                    new UserOptionProperty() { PropertyName = "CustomW", PropertyValue = "500" },
                                                                    new UserOptionProperty() { PropertyName = "CustomH", PropertyValue = "500" }
                                                                }
                                        });

            // Starts off in Workview, so GetValue gives "0".
            _defaults.Add(Options.WVRemLkpFltrPos, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.WVRemLkpFltrPos.ToString(),
                                                         Intoption = 0,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.Workview,
                                                         LocalizeConstant = "STR_WV_REMEMBER_FILTER_POSITION",
                                                         ClientsVisibleIn = UnityFoundationClient.Client
                                                     });

            // This default is listed for three clients at once by combining UnityFoundationClient
            // flags with a bitwise OR.
            _defaults.Add(Options.SavedPrinterSettings, new UserOption()
                                            {
                                                            Type = CanvasUserOptionDataTypes.CharType,
                                                            Optionname = Options.SavedPrinterSettings.ToString(),
                                                            Charoption = string.Empty,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Printing,
                                                            LocalizeConstant = "print options not translated",
                                                            ClientsVisibleIn = UnityFoundationClient.Client | UnityFoundationClient.MedicalRecordsManagement | UnityFoundationClient.Roi
                                            });

            // Starts off in Imaging. Its LocalizeConstant is an English sentence rather than a
            // key, and it is copied as written into the models.
            _defaults.Add(Options.EnableSweepPreview, new UserOption()
                                    {
                                        Type = CanvasUserOptionDataTypes.BooleanType,
                                        Optionname = Options.EnableSweepPreview.ToString(),
                                        Intoption = 0,
                                        IsDefault = true,
                                        Category = UserOptionCategories.Imaging,
                                        LocalizeConstant = "Enable image previews during sweep",
                                        ClientsVisibleIn = UnityFoundationClient.Client
                                    });

            // The default here is 240 preview images per minute, which is 4 per second.
            _defaults.Add(Options.PreviewImagesPerMin, new UserOption()
                        {
                            Type = CanvasUserOptionDataTypes.IntType,
                            Optionname = Options.PreviewImagesPerMin.ToString(),
                            Intoption = 240,
                            IsDefault = true,
                            Category = UserOptionCategories.Imaging,
                            LocalizeConstant = "Preview Images Displayed Per Minute",
                            ClientsVisibleIn = UnityFoundationClient.Client
                        });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.DisableDocReview, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.DisableDocReview.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_DISABLE_DOC_REVIEW",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.AdvDocReview, new UserOption()
                                                    {
                                                        Type = CanvasUserOptionDataTypes.BooleanType,
                                                        Optionname = Options.AdvDocReview.ToString(),
                                                        Intoption = 0,
                                                        IsDefault = true,
                                                        Category = UserOptionCategories.Imaging,
                                                        LocalizeConstant = "STR_UC_ADVANCED_DOCUMENT_REVIEW",
                                                        ClientsVisibleIn = UnityFoundationClient.Client
                                                    });

            // This IntType starts at 0 in Workview, so GetValue gives "0".
            _defaults.Add(Options.WVLastUsedFTCat, new UserOption()
                                                {
                                                    Type = CanvasUserOptionDataTypes.IntType,
                                                    Optionname = Options.WVLastUsedFTCat.ToString(),
                                                    Intoption = 0,
                                                    IsDefault = true,
                                                    Category = UserOptionCategories.Workview,
                                                    LocalizeConstant = "STR_UC_LAST_USED_FT_CAT",
                                                    ClientsVisibleIn = UnityFoundationClient.Client
                                                });

            // Starts on in Document, so GetValue gives "1".
            _defaults.Add(Options.ResetImageScale, new UserOption()
                                                    {
                                                        Type = CanvasUserOptionDataTypes.BooleanType,
                                                        Optionname = Options.ResetImageScale.ToString(),
                                                        Intoption = 1,
                                                        IsDefault = true,
                                                        Category = UserOptionCategories.Document,
                                                        LocalizeConstant = "STR_UC_RESET_IMAGE_SCALE",
                                                        ClientsVisibleIn = UnityFoundationClient.Client
                                                    });

            // Its one property, "Value", starts as an empty string rather than null, so code that
            // reads PropertyValue gets "" until a user saves something else.
            _defaults.Add(Options.CheckDefaultDir, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.CheckDefaultDir.ToString(),
                                                           Intoption = 0,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.GeneralSettings,
                                                           LocalizeConstant = "STR_UC_DEFAULTDIRECTORY_FORSENDTOFILE",
                                                           ClientsVisibleIn = UnityFoundationClient.Client,
                                                           Properties=new UserOptionPropertyList()
                                                                     {
                                                                           new UserOptionProperty() { PropertyName="Value", PropertyValue="" },
                                                                     }
                                                       });

            // Starts on with Foundation visibility, so GetValue gives "1".
            _defaults.Add(Options.EnablePopups, new UserOption()
                                                     {
                                                         Type = CanvasUserOptionDataTypes.BooleanType,
                                                         Optionname = Options.EnablePopups.ToString(),
                                                         Intoption = 1,
                                                         IsDefault = true,
                                                         Category = UserOptionCategories.GeneralSettings,
                                                         LocalizeConstant = "STR_UC_ENABLE_POPUP_NOTIFICATIONS",
                                                         ClientsVisibleIn = UnityFoundationClient.Foundation
                                                     });

            // This IntType starts at 2 with Foundation visibility, so GetValue gives "2".
            _defaults.Add(Options.DefaultPrintRange, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.IntType,
                                                          Optionname = Options.DefaultPrintRange.ToString(),
                                                          Intoption = 2,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Printing,
                                                          LocalizeConstant = "STR_UC_DEFAULT_PAGE_RANGE",
                                                          ClientsVisibleIn = UnityFoundationClient.Foundation
                                                      });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.DisableAFKSWarning, new UserOption()
                                                      {
                                                          Type = CanvasUserOptionDataTypes.BooleanType,
                                                          Optionname = Options.DisableAFKSWarning.ToString(),
                                                          Intoption = 0,
                                                          IsDefault = true,
                                                          Category = UserOptionCategories.Imaging,
                                                          LocalizeConstant = "STR_UC_DISABLE_AFKS_WARNING",
                                                          ClientsVisibleIn = UnityFoundationClient.Client
                                                      });

            // This CharType default sets Intoption instead of Charoption, so GetValue reads the
            // data object's charoption as it is. The real setting lives in the "Line Color"
            // property.
            _defaults.Add(Options.PRVRenderLineColor, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVRenderLineColor.ToString(),
                                            Intoption = 0,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_EFFECTSSETTINGS_LINECOLOR",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "Line Color", PropertyValue = "Normal" }
                                                                }
                                        });

            // The same pattern as PRVRenderLineColor: a CharType with Intoption 0 and the setting
            // held in a property, here "Background Color" with the text "212830".
            _defaults.Add(Options.PRVRenderBkgColor, new UserOption()
                                        {
                                            Type = CanvasUserOptionDataTypes.CharType,
                                            Optionname = Options.PRVRenderBkgColor.ToString(),
                                            Intoption = 0,
                                            IsDefault = true,
                                            Category = UserOptionCategories.PlanReviewViewer,
                                            LocalizeConstant = "STR_PR_EFFECTSSETTINGS_BACKGROUNDCOLOR",
                                            ClientsVisibleIn = UnityFoundationClient.Client,
                                            Properties = new UserOptionPropertyList()
                                                                {
                                                                    new UserOptionProperty() { PropertyName = "Background Color", PropertyValue = "212830" }
                                                                }
                                        });

            // This entry and the five after it are Imaging booleans that start off, with Client
            // visibility, so GetValue gives "0" for each.
            _defaults.Add(Options.AutoLoadNextBatch, new UserOption()
                                                       {
                                                           Type = CanvasUserOptionDataTypes.BooleanType,
                                                           Optionname = Options.AutoLoadNextBatch.ToString(),
                                                           Intoption = 0,
                                                           IsDefault = true,
                                                           Category = UserOptionCategories.Imaging,
                                                           LocalizeConstant = "STR_UC_LOAD_NEXT_BATCH",
                                                           ClientsVisibleIn = UnityFoundationClient.Client
                                                       });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.DisableBatchCounts, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.DisableBatchCounts.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_DISABLE_BATCH_COUNTS",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.HideSubStatusQueues, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.HideSubStatusQueues.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_HIDE_SUB_STATUS_QUEUES",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.HideDocumentCounts, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.HideDocumentCounts.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_HIDE_DOCUMENT_COUNTS",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Imaging, so GetValue gives "0".
            _defaults.Add(Options.DisplayBatchLocks, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.DisplayBatchLocks.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_DISPLAY_BATCH_LOCKS",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Imaging, the last of the six such entries.
            _defaults.Add(Options.ClearKeywordLocks, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.ClearKeywordLocks.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Imaging,
                                                            LocalizeConstant = "STR_UC_CLEAR_KEYWORD_LOCKS",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Workview, so GetValue gives "0".
            _defaults.Add(Options.WVOpenInSameWindow, new UserOption()
                                                        {
                                                            Type = CanvasUserOptionDataTypes.BooleanType,
                                                            Optionname = Options.WVOpenInSameWindow.ToString(),
                                                            Intoption = 0,
                                                            IsDefault = true,
                                                            Category = UserOptionCategories.Workview,
                                                            LocalizeConstant = "STR_WV_OPEN_OBJECT_IN_SAME_WINDOW",
                                                            ClientsVisibleIn = UnityFoundationClient.Client
                                                        });

            // Starts off in Workflow. Its LocalizeConstant is split across two source lines but is
            // a single string.
            _defaults.Add(Options.WFRecountCurQueOnly, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.WFRecountCurQueOnly.ToString(),
                                               Intoption = 0,
                                               IsDefault = false,
                                               Category = UserOptionCategories.Workflow,
                                               LocalizeConstant =
                                                   "STR_WF_UPDATE_COUNTS_CUR_QUEUE_ONLY",
                                               ClientsVisibleIn = UnityFoundationClient.Client
                                           });

            // This IntType starts at 0 in Document, so GetValue gives "0".
            _defaults.Add(Options.DefaultMouseWheel, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.IntType,
                                               Optionname = Options.DefaultMouseWheel.ToString(),
                                               Intoption = 0,
                                               IsDefault = true,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "STR_UC_DEFAULT_MOUSE_WHEEL",
                                               ClientsVisibleIn = UnityFoundationClient.Client
                                           });

            // Starts on in Document, so GetValue gives "1".
            _defaults.Add(Options.EnableUseAnnotFaces, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.EnableUseAnnotFaces.ToString(),
                                               Intoption = 1,
                                               IsDefault = true,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "STR_UC_ENABLE_USER_ANNOTATIONS",
                                               ClientsVisibleIn = UnityFoundationClient.Client
                                           });

            // Starts off in Document, so GetValue gives "0".
            _defaults.Add(Options.DisableContScrolling, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.DisableContScrolling.ToString(),
                                               Intoption = 0,
                                               IsDefault = false,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "STR_UC_DISABLE_CONTINUOUS_SCROLLING",
                                               ClientsVisibleIn = UnityFoundationClient.Client
                                           });

            // Starts off in Document, so GetValue gives "0".
            _defaults.Add(Options.OpenPDFExternally, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.OpenPDFExternally.ToString(),
                                               Intoption = 0,
                                               IsDefault = false,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "STR_UC_OPEN_PDF_EXTERNALLY",
                                               ClientsVisibleIn = UnityFoundationClient.Client
                                           });

            // No ClientsVisibleIn is set, so it stays at the enum's zero value. HasFlag on a zero
            // value returns true, so GetDefaultOptions includes this option for every client.
            _defaults.Add(Options.SaveTNCacheSettings, new UserOption()
                                           {
                                               Type = CanvasUserOptionDataTypes.BooleanType,
                                               Optionname = Options.SaveTNCacheSettings.ToString(),
                                               Intoption = 1,
                                               IsDefault = false,
                                               Category = UserOptionCategories.Document,
                                               LocalizeConstant = "Save Thumbnail Cache Settings",
                                               Properties = new UserOptionPropertyList()
                                                            {
                                                                new UserOptionProperty() { PropertyName = "BatchSize", PropertyValue = "20" },
                                                                new UserOptionProperty() { PropertyName = "MaxInFlightDocs", PropertyValue = "100" }
                                                            }
                                           });

            // Intoption starts at 0 while the "Value" property holds "1". The two are stored
            // separately, and nothing here keeps them in step.
            _defaults.Add(Options.CQCloseTabsPrompt, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.BooleanType,
                                                             Optionname = Options.CQCloseTabsPrompt.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = false,
                                                             Category = UserOptionCategories.GeneralSettings,
                                                             LocalizeConstant = "STR_UC_CQTAB_CLOSE_USER_OPTION",
                                                             ClientsVisibleIn = UnityFoundationClient.Client,
                                                             Properties = new UserOptionPropertyList()
                                                                          {
                                                                              new UserOptionProperty() { PropertyName = "Value", PropertyValue = "1" }
                                                                          }
                                                         });

            // This IntType starts at 0 with Afrm visibility. It is the last entry added before the
            // line below sets IsDefault on every entry.
            _defaults.Add(Options.AFRMDfltMyFilter, new UserOption()
                                                         {
                                                             Type = CanvasUserOptionDataTypes.IntType,
                                                             Optionname = Options.AFRMDfltMyFilter.ToString(),
                                                             Intoption = 0,
                                                             IsDefault = true,
                                                             Category = UserOptionCategories.Afrm,
                                                             LocalizeConstant = "AFRMDfltMyFilter",
                                                             ClientsVisibleIn = UnityFoundationClient.Afrm
                                                         });
            // Every default is forced to IsDefault = true here, after all entries are added.
            // Entries initialised with IsDefault = false, or with no IsDefault at all, still end
            // up true. ToList is needed only because ForEach is defined on List, not on the
            // dictionary's value collection.
            _defaults.Values.ToList().ForEach(option=>option.IsDefault = true);
        }

        /// <summary>
        /// A missing setting or unparsable text gives 0. For example, "2" gives 2, while "abc" or
        /// "" gives 0.
        /// </summary>
        private static long getDefaultAutoDisplayTaskPaneValue()
        {
            // This runs once, when the static constructor builds the AutoDisplayTaskPane entry.
            // long.TryParse allows surrounding white space and a leading sign, so " 7 " gives 7
            // and "-3" gives -3, while "1e3" or "7.5" fail and give 0.
            return long.TryParse(ConfigurationManager.AppSettings["Unity:Options:AutoDisplayTaskPane"] ?? "0", out long defaultValue) ? defaultValue : 0L;
        }

        /// <summary>
        /// The stored option name is the member name through ToString, and Option parses it back.
        /// Renaming a member therefore breaks the link to rows stored under the old name. The
        /// numeric values are not what is stored by this class.
        /// </summary>
        public enum Options : long
        {
            /// <summary>
            /// No member has the value 0, so default(Options) names no option. Enum.Parse in the
            /// Option property still accepts "0" and returns that unnamed value.
            /// </summary>
            HomeLayout = 1,
            ConfirmExit = 2,
            ShowDocAfterUpload = 3,
            RetrievalDate = 4,
            HideNotes = 5,
            HideThumbs = 6,
            /// <summary>
            /// PromptCheckout is 7 and PromptCheckin is 8, the reverse of the order in which their
            /// defaults are added; nothing here depends on that order.
            /// </summary>
            PromptCheckout = 7,
            PromptCheckin = 8,
            EmbedResultsViewer = 9,
            ClearKeysAfterUpload = 10,
            SaveWindowSize = 11,
            DefaultImageView = 12,
            CheckForNewMail = 13,
            AutoDisplayKeywords = 14,
            OpenSingleDocResult = 15,
            AutoSaveTransforms = 16,
            AutoSaveEform = 17,
            ChartTabsPosition = 18,
            RAC_ChartFilterCode = 19,
            WFAllowMultInstance = 20,
            WFOpenInNewWindow = 21,
            PrintHtmlViaBrowser = 22,
            ChartDocumentsStyle = 23,
            ShowAfterUploadTrue = 24,
            EndOfDocListPrompt = 25,
            EnableFileAutPreview = 26,
            WFPersistInboxFilter = 27,
            WFRemInboxCtxFilter = 28,
            WFRemRelateCtxFilter = 29,
            AutoSaveZoomArea = 30,
            WVShowLkpFltrWindow = 31,
            WFStartupView = 32,
            /// <summary>
            /// Value 33 is not assigned to any member.
            /// </summary>
            AutoDisplayTaskPane = 34,
            EnableAnimations = 35,
            WVObjectViewerDebug = 36,
            UseOBAToDisplayOLE = 37,
            DocSplitThumbZoomOn = 38,
            GroupCaseSensitive = 39,
            DeleteAfterUpload = 40,
            ExpandOptionsPanel = 41,
            PromptWithSignature = 42,
            AFRMPromptTransition = 43,
            AFRMPrmptTransClose = 44,
            AFRMPromptException = 45,
            AFRMDfltProcessGroup = 46,
            AFRMDefaultPeriod = 47,
            WFInboxAutoFeedNotif = 48,
            WFAutoEnableAutoWork = 49,
            WFTaskExecSuccNotif = 50,
            WFConfirmLayoutClose = 51,
            ROIDefaultView = 52,
            WFAutoQSelFirstItem = 53,
            ROIPrmptDocTypeDel = 54,
            ROIVPDThumbnailSize = 55,
            ROIVPDDThumbZoomOn = 56,
            ROIAutoStartBatch = 57,
            ROIReleaseOnPayment = 58,
            ROIGetExtDocPrompt = 59,
            ROIPrintBillRequest = 60,
            RSDashboardLayout = 61,
            DocSplitDisplayMode = 62,
            /// <summary>
            /// DocSplitThumbWidth is 63 and DocSplitThumbHeight is 64, while the height default is
            /// added first; lookups go by member, not by number.
            /// </summary>
            DocSplitThumbWidth = 63,
            DocSplitThumbHeight = 64,
            IndexReviewWarning = 65,
            BatchSplitSaveWarn = 66,
            BatchSplitRouteBatch = 67,
            WFEnableLCFindBox = 68,
            WVPrptBfrClsChldObjs = 69,
            WVClsChldOnParCls = 70,
            MRMStartPage = 71,
            ROIPrmptVPDDocDel = 72,
            DocSplitZoomDelay = 73,
            DocSplitCustomThumbH = 74,
            DocSplitCustomThumbW = 75,
            GroupFormsByDtg = 76,
            GroupTemplatesByDtg = 77,
            ROIFileSaveDir = 78,
            ROIFileSaveType = 79,
            ROIDefaultFacility = 80,
            MRMShowTxHeader = 81,
            CentSearchBy = 82,
            CentSearchMethod = 83,
            CentSearchLocation = 84,
            CentSearchActiveOnly = 85,
            CentSearchValue = 86,
            CentSaveSettings = 87,
            HideBlankPages = 88,
            AFRMPromptSaveLayout = 89,
            AFRMPromptRvrtLayout = 90,
            AFRMDefaultPeriodIDs = 91,
            WVRespMenuStyle = 92, 
            WFDispInboxToolbar = 93,
            WFShowAssignToColumn = 94,
            AFRMEmImpAttachFiles = 95,
            WFLaunchWorkflow = 96,
            AFRMImageRenderPDFs = 97,
            /// <summary>
            /// This member has no entry in _defaults, so GetOptions never fills it in and GetOption
            /// finds it only if the user has a stored row.
            /// </summary>
            RCMHomeLayout = 98,
            WFShowHiddenQueues = 99,
            WFAutoSelectFirstRel = 100,
            BatchSplitDispMode = 101,
            HideAnnotations = 102,
            DisableGoogleViewer = 103,
            CloseMSGStandalone = 104,
            TileThumbnailSize = 105,
            WVRemLkpFltrPos = 106,
            PRVLine = 107,
            /// <summary>
            /// This returns the shared static default instances, not clones, so a caller that
            /// changes an item changes the default for the whole process.
            /// </summary>
            PRVArrow = 108,
            PRVDoubleArrow = 109,
            PRVPenHL = 110,
            PRVPen = 111,
            /// <summary>
            /// HasFlag needs every bit of ClientsVisibleIn to be set in client. An option visible
            /// in several clients, such as SavedPrinterSettings, shows up only when client has all
            /// of those flags.
            /// </summary>
            PRVPolyline = 112,
            PRVRectangle = 113,
            PRVCloud = 114,
            PRVEllipse = 115,
            PRVRectangleHL = 116,
            PRVText = 117,
            PRVLeaderLine = 118,
            PRVImage = 119,
            PRVMeasure = 120,
            PRVComparison = 121,
            PRVLineMeasure = 122,
            PRVPolyShape = 123,
            PRVPolyCloud = 124,
            PRVAreaMeasure = 125,
            OpenEmailAsImage = 126,
            /// <summary>
            /// SavedPrinterSettings is the one default whose ClientsVisibleIn combines several
            /// flags.
            /// </summary>
            SavedPrinterSettings = 127,
            EnableSweepPreview = 128,
            PreviewImagesPerMin = 129,
            DisableDocReview = 130,
            AdvDocReview = 131,
            WVLastUsedFTCat = 132,
            ResetImageScale = 133,
            CheckDefaultDir = 134,
            EnablePopups = 135,
            DefaultPrintRange = 136,
            DisableAFKSWarning = 137,
            PRVRenderLineColor = 138,
            PRVRenderBkgColor = 139,
            AutoLoadNextBatch = 140,
            DisableBatchCounts = 141,
            HideSubStatusQueues = 142,
            HideDocumentCounts = 143,
            DisplayBatchLocks = 144,
            ClearKeywordLocks = 145,
            WVOpenInSameWindow = 146,
            WFRecountCurQueOnly = 147,
            DefaultMouseWheel = 148,
            EnableUseAnnotFaces = 149,
            DisableContScrolling = 150,
            OpenPDFExternally = 151,
            SaveTNCacheSettings = 152,
            CQCloseTabsPrompt = 153,
            ROICompletePrompt = 154,
            /// <summary>
            /// 155 is the highest value. A new member needs an unused number, and also a matching
            /// entry in the static constructor if GetOptions is to fill it in.
            /// </summary>
            AFRMDfltMyFilter = 155

        }


        /// <summary>
        /// Optionname is parsed ignoring case, so "hidenotes" gives Options.HideNotes. A name that
        /// is not an Options member makes Enum.Parse throw ArgumentException, and a null name
        /// throws ArgumentNullException.
        /// </summary>
        public Options Option
        {
            get
            {
                // Enum.Parse also accepts numeric text and comma-separated names. "5" gives
                // HideNotes, and "HideNotes, HideThumbs" ORs 5 and 6 into 7, which is
                // PromptCheckout. Options.ToString() on a member gives its plain name, which
                // parses back to the same member.
                return (Options)Enum.Parse(typeof(Options), Optionname, true);
            }
        }

        /// <summary>
        /// The owner of the row, read and written directly on the data object. GetProperties
        /// fetches stored properties only when it is above 0, and SetOption overwrites it with
        /// session.User.ID before saving.
        /// </summary>
        public long Usernum
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        /// <summary>
        /// The option's key in every lookup here. GetOptions matches stored rows to defaults by it,
        /// GetOption and SetOption find options by it, Name returns it and Option parses it. Every
        /// comparison is case-sensitive except the parse in Option.
        /// </summary>
        public string Optionname
        {
            get
            {
                return dataObject.optionname;
            }
            set
            {
                dataObject.optionname = value;
            }
        }

        /// <summary>
        /// Stored in the row as a long. The casts in both directions do no range check, so any
        /// number round-trips, whether or not it names a member.
        /// </summary>
        public CanvasUserOptionDataTypes Type
        {
            get
            {
                return (CanvasUserOptionDataTypes)dataObject.datatype;
            }
            set
            {
                dataObject.datatype = (long)value;
            }
        }

        /// <summary>
        /// This column carries the value for both IntType and BooleanType. SetValue writes only 0
        /// or 1 for BooleanType, but a default or stored row can hold another number, and GetValue
        /// returns it unchanged.
        /// </summary>
        public long Intoption
        {
            get
            {
                return dataObject.intoption;
            }
            set
            {
                dataObject.intoption = value;
            }
        }

        /// <summary>
        /// Used only by EpochDateType. None of the built-in defaults sets it, so their clones copy
        /// whatever the row object starts with.
        /// </summary>
        public DateTime Dateoption
        {
            get
            {
                return dataObject.dateoption;
            }
            set
            {
                dataObject.dateoption = value;
            }
        }

        /// <summary>
        /// Used by CharType. SetValue stores the given reference as it is, null included. The
        /// defaults set it to String.Empty or to configured text, or leave it unset.
        /// </summary>
        public string Charoption
        {
            get
            {
                return dataObject.charoption;
            }
            set
            {
                dataObject.charoption = value;
            }
        }



        /// <summary>
        /// Category, LocalizeConstant and ClientsVisibleIn live only on this object, not on the
        /// data row. Options loaded from storage or cloned leave them unset.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Copied into both models by ToUserOptionModel and ToPolicyOptionModel. Several defaults
        /// hold the member name or plain English text here instead of an STR_ key.
        /// </summary>
        public string LocalizeConstant{ get; set; }
        /// <summary>
        /// Read only by GetDefaultOptions, through HasFlag. GetOptions, GetOption and SetOption
        /// ignore it.
        /// </summary>
        public UnityFoundationClient ClientsVisibleIn { get; set; }
        /// <summary>
        /// This is true for every entry in _defaults and for every default that GetOptions fills
        /// in.
        /// </summary>
        public bool IsDefault { get; private set; }
        /// <summary>
        /// This returns the value as text according to Type. BooleanType returns "0" or "1" from
        /// Intoption, not "True"/"False". A Type outside the four cases returns an empty string.
        /// </summary>
        public string GetValue()
        {
            string sValue = "";
            // Type is read from the row on every call, so changing Type after a value was set
            // changes which column is read. For example, an IntType option switched to CharType
            // returns Charoption, not Intoption.
            switch (Type)
            {
                case CanvasUserOptionDataTypes.IntType:
                    // The long prints in general format with no separators: 240 gives "240", which
                    // SetValue turns back into 240.
                    sValue = Intoption.ToString();
                    break;
                case CanvasUserOptionDataTypes.EpochDateType:
                    // DateTime.ToString() formats with the current culture, so this text is
                    // neither the same across cultures nor the epoch number that SetValue expects.
                    // Passing it back into SetValue for this type throws FormatException.
                    sValue = Dateoption.ToString();
                    break;
                case CanvasUserOptionDataTypes.CharType:
                    // Charoption must not be null here, or ToString throws. CharType defaults that
                    // set Charoption use String.Empty or a configured value.
                    sValue = Charoption.ToString();
                    break;
                case CanvasUserOptionDataTypes.BooleanType:
                    // BooleanType shares the integer column, so the text is the raw number: "0",
                    // "1", or any other stored number unchanged.
                    sValue = Intoption.ToString();
                    break;
            }
            return sValue;
        }
        /// <summary>
        /// This parses the text according to Type. Any other Type leaves the option unchanged. Bad
        /// text throws from Convert (FormatException or OverflowException) before any field
        /// changes.
        /// </summary>
        public void SetValue(string value)
        {
            switch (Type)
            {
                    case CanvasUserOptionDataTypes.IntType:
                    // Convert.ToInt64 turns null into 0, and throws for "", for non-numeric text
                    // and for values outside the long range.
                    Intoption = Convert.ToInt64(value);
                    break;
                case CanvasUserOptionDataTypes.EpochDateType:
                    // The value is a count of epoch units as text, converted with the shared
                    // utility. For example, "0" gives that utility's epoch start.
                    var dtEpoch = Convert.ToInt64(value);
                    // Convert.ToInt64 above throws FormatException for text such as "2020-01-01",
                    // so only a whole number reaches this call.
                    var dt = Meldanix.Public.Utility.EpochToDateTime(dtEpoch);
                    Dateoption = dt;
                    break;
                case CanvasUserOptionDataTypes.CharType:
                    // The text is stored as given, so CharType accepts any string, including ""
                    // and null.
                    Charoption = value;
                    break;
                case CanvasUserOptionDataTypes.BooleanType:
                    // Intoption is cleared first so a false value always stores 0.
                    // The "0"/"1" text that GetValue returns is accepted; other text goes to
                    // Convert.ToBoolean, which accepts only "True"/"False" (any case, surrounding
                    // spaces allowed) and turns null into false.
                    Intoption = 0;
                    // If Convert.ToBoolean throws here, this object's Intoption has already been
                    // set to 0. SetOption calls this on a clone, so the cached list is not
                    // affected.
                    if (value == "1" || (value != "0" && Convert.ToBoolean(value)))
                        Intoption = 1;
                    break;
            }
        }

        /// <summary>
        /// userId defaults to 0, which gives a model not tied to any user. The same id is copied
        /// onto every property model.
        /// </summary>
        public Meldanix.Common.Core.Model.UserOptionModel ToUserOptionModel(long userId = 0)
        {
            // Every value column is copied, not only the one that Type selects, so a BooleanType
            // option still carries its DateOption and CharOption.
            var model = new Meldanix.Common.Core.Model.UserOptionModel()
            {
                UserId = userId,
                Name = this.Optionname,
                DataType = this.Type,
                IntOption = this.Intoption,
                DateOption = this.Dateoption,
                CharOption = this.Charoption,
                IsDefault = this.IsDefault,
                Category = this.Category,
                LocalizeConstant = this.LocalizeConstant
            };

            // With no property list the model is returned with whatever Properties collection its
            // constructor created.
            if (this.Properties == null)
                return model;

            // Properties is cast element by element, so an item that is not a UserOptionProperty
            // throws InvalidCastException here.
            var properties = this.Properties.Cast<UserOptionProperty>().Select(property => new UserOptionPropertyModel()
            {
                UserId = userId,
                OptionName = this.Optionname,
                PropertyName = property.PropertyName,
                PropertyValue = property.PropertyValue
            });
            // AddRange expects model.Properties to have been created by the model's constructor.
            model.Properties.AddRange(properties);
            // AddRange has already run the deferred Select, so each property model is a new object
            // holding the same name and value strings. Editing a property model leaves this
            // option's list as it is.
            return model;
        }

        /// <summary>
        /// This mirrors ToUserOptionModel but keys the model and its properties by policy id. It
        /// carries no IsDefault.
        /// </summary>
        public Meldanix.Common.Core.Model.PolicyOptionModel ToPolicyOptionModel(long policyId = 0)
        {
            // The same field copy as ToUserOptionModel, under PolicyId. With the default policyId
            // of 0, the model and all its property models carry PolicyId 0.
            var model = new Meldanix.Common.Core.Model.PolicyOptionModel()
            {
                PolicyId = policyId,
                Name = Optionname,
                DataType = Type,
                IntOption = Intoption,
                DateOption = Dateoption,
                CharOption = Charoption,
                Category = Category,
                LocalizeConstant = LocalizeConstant
            };

            // With no property list the policy model keeps only its own Properties collection.
            if (Properties == null)
                return model;

                // Each property is re-keyed to the policy id and this option's name.
                var properties = Properties.Cast<UserOptionProperty>().Select(property => new PolicyOptionPropertyModel()
                                                                           {
                                                                               PolicyId = policyId,
                                                                               OptionName = this.Optionname,
                                                                               PropertyName = property.PropertyName,
                                                                               PropertyValue = property.PropertyValue
                                                                           });
                // The Select runs here, so each call builds new property models from the current
                // contents of Properties.
                model.Properties.AddRange(properties);
            return model;
        }
        /// <summary>
        /// A null list means the properties are not loaded or there are none. ToUserOptionModel,
        /// ToPolicyOptionModel and Clone all treat null as no properties.
        /// </summary>
        public UserOptionPropertyList Properties { get; set; }
        /// <summary>
        /// Stored properties are fetched only for an option tied to a user (Usernum &gt; 0) whose
        /// Properties are still null. Defaults (Usernum 0) and options with properties already
        /// attached return Properties as they are, which may be null.
        /// </summary>
        public UserOptionPropertyList GetProperties(Session session)
        {
            // A Usernum of 0 or less, or an attached list, returns at once. For example, an option
            // whose Properties is an empty list returns that empty list and does not fetch.
            if (Usernum <= 0 || Properties != null)
                return Properties;
            // The service is resolved on every fetch. A null session throws NullReferenceException
            // a line later, when DataSourceName is read.
            var service = CanvasDataAccessRegistry.Instance.GetService();
            // The fetched list is returned but not assigned to Properties, so every call for such
            // an option queries the data source again.
            return service.Create(session.DataSourceName).GetUserOptionProperties(Usernum, Optionname);
        }
        /// <summary>
        /// This copies the stored value fields, Usernum, IsDefault and a clone of the property
        /// list. Category, LocalizeConstant and ClientsVisibleIn are left at their defaults in the
        /// copy.
        /// </summary>
        public object Clone()
        {
            // The property list is copied through Properties.Clone() cast with as, so a null list
            // stays null, and a Clone result that is not a UserOptionPropertyList also becomes
            // null. IsDefault is copied, so a clone of a built-in default reports true.
            return new UserOption()
                       {
                           Charoption = this.Charoption,
                           Dateoption = this.Dateoption,
                           Intoption = this.Intoption,
                           Optionname = this.Optionname,
                           Type = this.Type,
                           Usernum = this.Usernum,
                           IsDefault = this.IsDefault,
                           Properties = this.Properties?.Clone() as UserOptionPropertyList
                       };
        }

        /// <summary>
        /// Returns the merged list of the user's stored options plus defaults for this session, and
        /// builds it only when the session cache has none.
        /// </summary>
        public static UserOptionList GetOptions(Session session)
        {
            // The loader runs only when the session cache has no UserOptions entry. Until
            // SetOption evicts it, every GetOptions call in the session gets the same list
            // instance, so changes made to its items are seen by later callers.
            session.Cache.TryAddItem(CacheKey.UserOptions, (Func<UserOptionList>)(() => {
                // The stored options are loaded first, so a stored row always takes precedence
                // over the built-in default of the same name.
                UserOptionList options = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetOptions(session.User.ID);
                // Every default is checked against the loaded list whatever its ClientsVisibleIn,
                // so the merged list can hold options that the current client never displays.
                foreach (var dflt in _defaults.Values)
                {
                            // SingleOrDefault throws InvalidOperationException if the stored list
                            // holds two rows with this name. The comparison is case-sensitive, so
                            // "HideNotes" and "hidenotes" count as different options, and a
                            // default would be added beside the stored one.
                            UserOption option = options.SingleOrDefault(f => string.Compare(f.Optionname, dflt.Optionname) == 0);
                            // A stored row with this name keeps its own values and IsDefault, and
                            // the default is skipped.
                            if (option == null)
                            {
                                // The default is cloned so the session list never holds the static
                                // instance; otherwise editing a session option would change the
                                // default for every later session. Clone carries no Category,
                                // LocalizeConstant or ClientsVisibleIn, so filled-in defaults have
                                // those unset.
                                var newOption = dflt.Clone() as UserOption;
                                // IsDefault has a private setter, so it can only be set inside
                                // this class. It marks the option as not coming from the user's
                                // stored rows.
                                newOption.IsDefault = true;
                                // Each filled-in default goes into the list returned by the data
                                // service, so that same object, now merged, is what the cache
                                // holds.
                                options.Add(newOption);
                            }
                }
                
                // The returned list holds each stored option plus one clone for every default name
                // the user has no row for. For example, 5 stored rows that match 5 of the 160
                // defaults give 160 items.
                return options;
            }), out UserOptionList items);
            // TryAddItem hands back either the value just built or the one already cached for this
            // session.
            return items;
        }

        /// <summary>
        /// Returns the cached instance itself, not a copy. Changing it directly alters the cached
        /// list for the rest of the session without saving anything; SetOption is the path that
        /// saves.
        /// </summary>
        public static UserOption GetOption(Session session, string optionname)
        {
            // The match uses ordinal, case-sensitive string equality, so the name has to be
            // spelled exactly as Options.ToString() gives it.
            var option = GetOptions(session).FirstOrDefault(opt => opt.Optionname == optionname);
            // This throws for any name that is neither stored for the user nor among the defaults.
            if (option == null)
                throw new Exception("Requested options does not exist in defaults.");
            return option;
        }



        /// <summary>
        /// Saves one option value and its properties for the session user, then evicts the cached
        /// list. For example, SetOption(session, "HideNotes", "1", emptyList) finds the session
        /// copy, clones it, sets Intoption to 1 and Usernum to the user's id, saves it with no
        /// properties and drops the cache.
        /// </summary>
        public static void SetOption(Session session, string optionname, string value, UserOptionPropertyList properties)
        {
            // The option is looked up in the merged session list, not only in the defaults, so an
            // option the user stored is also found. Any name not in that list is rejected before
            // anything is written.
            var def = GetOptions(session).FirstOrDefault(opt => opt.Optionname == optionname);
            // A rejected name leaves both storage and the session cache untouched.
            if (def == null)
                throw new Exception("Requested options does not exist in defaults.");
            // The cached instance is cloned so SetValue does not change the cached list if the
            // save below fails.
            var option = (UserOption)def.Clone();
            // The text must match the option's Type (see SetValue). For example, a BooleanType
            // option takes "0"/"1" or "True"/"False", and other text throws FormatException.
            option.SetValue(value);
            // Usernum ties the row to the current user; Clone copies Usernum from the cached item,
            // and that is 0 for filled-in defaults.
            option.Usernum = session.User.ID;
            // properties must not be null, or the foreach throws. An empty list saves the value
            // with no extra properties.
            foreach (UserOptionProperty property in properties)
            {
                // Each property is stamped with the same user and option name, so the properties
                // are saved against this option's key.
                property.Usernum = option.Usernum;
                // The caller's property objects are changed in place, so after this call they
                // carry this user's id and option name even if the save below throws.
                property.Optionname = option.Optionname;
            }
            // The second argument is the caller's list, not the Properties that Clone copied from
            // the cached item, so the properties saved with this value are the ones passed in.
            CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).SetOption(option, properties);
            // The cached list is evicted only after the save returns, so the next GetOptions
            // reloads from storage and sees the new value. If the save throws, the cache keeps the
            // old values.
            session.Cache.RemoveItem(CacheKey.UserOptions, true);
        }

        /// <summary>
        /// Name satisfies the indexed-by-name interfaces and is always the same as Optionname.
        /// </summary>
        public string Name => Optionname;
    }



}
