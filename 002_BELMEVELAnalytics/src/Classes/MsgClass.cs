/*
 * Keeps the application's user-facing texts in one static string array and shows texts in standard
 * message boxes. LoadMessages fills the array and must run before Item or SetMessage, which
 * otherwise find a null array and throw; SetMessage overwrites one entry in place. Item looks an
 * entry up by number, optionally passes it through Helper.Translate, then replaces %1, %2 and so
 * on with the given arguments by position. The four Display wrappers each pick a MessageType and
 * hand over to Display, which maps that type to buttons, icon and default button. LogClass is
 * called only while LogClass.LogRequired is set: the dialog methods log entry and exit, the others
 * log only failures before rethrowing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// All members are static and share MessageItem, so a text changed with SetMessage is what
    /// every later Item call in the process returns for that number. The nested constant classes at
    /// the end give names to a few of the same array positions.
    /// </summary>
    public static class MsgClass
    // All the BELMEVEL Analytics messages are in here for convenience
    // And will only need to be updated once
    {
        /// <summary>
        /// Null until LoadMessages assigns it. Its length is fixed by that initializer, so
        /// SetMessage can replace entries but never add new ones, and Item treats any index at or
        /// past the end as a missing message and returns an empty string.
        /// </summary>
        private static String[] MessageItem;
        /// <summary>
        /// Passed as the class name in every LogClass call made from this class, so the log groups
        /// entries from these methods under this one string.
        /// </summary>
        private static String ClassName = "BELMEVEL.Analytics.MsgClass";

        /// <summary>
        /// Writes straight into the array LoadMessages built, so the change lasts only until
        /// LoadMessages runs again and creates a new array. Index must lie between zero and the
        /// last entry: a larger or negative index raises IndexOutOfRangeException, and a call
        /// before LoadMessages raises NullReferenceException, both logged and rethrown. Message is
        /// stored as given, with no check for null or for %n markers, so a replacement text needs
        /// the same markers as the old one if callers pass arguments for them.
        /// </summary>
        public static void SetMessage(int Index, String Message)
        // Updates a message in Index position
        {
            // Taken before the try so the exception log can be given the time the call began; when
            // the store succeeds the value is not used.
            var StartTime = System.DateTime.Now;
            const string MethodName = "SetMessage";
            
            try
            {
                // A plain array store with no range test of its own, so the runtime's exception
                // for a bad index or a null array is what reaches the catch below.
                MessageItem[Index] = Message;
            } 
            catch (Exception oException)
            {
                // Only the exception's message text and the start time are handed to the logger,
                // and only when logging is switched on; with logging off the failure goes straight
                // back to the caller.
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, oException.Message, StartTime);
                // Rethrows the same exception object after logging, so the caller still receives
                // the original exception type and message.
                throw oException;
            } // try
        } // SetMessage

        /// <summary>
        /// Always asks for translation by forwarding to the three-argument overload with Translate
        /// set to true. Overload choice follows the argument types: Item(45, "Server1") binds here
        /// because "Server1" is a string, while Item(45, false, "Server1") binds to the overload
        /// below and skips translation. With no extra arguments Params arrives as an empty array,
        /// so the text comes back with any %n markers left unfilled.
        /// </summary>
        public static String Item(int Index, params String[] Params)
        // Gets a message from an index location
        // translates to their language
        // And will inject any extra params required
        // Uses %1 notation
        {
            // Only used if the forwarded call throws; this wrapper writes no start or end log
            // entries.
            var StartTime = System.DateTime.Now;
            const string MethodName = "Item";
            
            try
            {
                // When the inner overload throws, its own catch logs and rethrows, and this catch
                // then logs the same failure again under the same method name before rethrowing,
                // so one failure can show up twice in the log.
                return Item(Index, true, Params);
            }
            catch (Exception oException)
            {
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, oException.Message, StartTime);
                throw oException;
            } // try
        } // Item

        /// <summary>
        /// Resolves a message number to display text in three steps: range check, optional
        /// translation, then placeholder filling. Placeholders are numbered from 1 and matched to
        /// Params by position, so Params[0] fills %1 and Params[1] fills %2. For entry 60, Item(60,
        /// false, "SQL01", "Sales") gives "The database on server 'SQL01' is already being used by
        /// site 'Sales'." Entry 59 puts %1 straight after the full stop, so whatever the caller
        /// passes is appended with no space added.
        /// </summary>
        public static String Item(int Index, Boolean Translate, params String[] Params)
        {
            // Start time kept only for the exception log entry; nothing is written when the lookup
            // succeeds.
            var StartTime = System.DateTime.Now;
            const string MethodName = "Item";

            // The whole lookup sits inside the try, so a null array, a negative index or a failure
            // raised inside Helper.Translate is logged before it reaches the caller.
            try
            {
                // Starts empty so that an index past the end falls straight through to the return
                // with no text and no exception.
                String ReturnStr = String.Empty;

                // Upper bound test only: Length - 1 is the last valid position, so with entries 0
                // to 470 an Index of 471 returns an empty string. A negative Index passes this
                // test and the array read below throws, and a call before LoadMessages throws here
                // because MessageItem is still null.
                if (Index <= (MessageItem.Length - 1)) // In list
                {
                    // for translation
                    ReturnStr = (Translate) ? Helper.Translate(MessageItem[Index]) : MessageItem[Index];

                    // Params is null only when a caller passes null explicitly; otherwise the
                    // params form supplies an empty array when there are no arguments, and the
                    // loop below does nothing.
                    if (Params != null)
                    {
                        // Holds the marker text for the argument currently being placed, such as
                        // "%1".
                        String Parm = String.Empty;

                        // add params replacing %1 - n
                        for (int i = 0; i < Params.Length; ++i)
                        {
                            // Builds the one-based marker for position i: i = 0 gives "%1", and i
                            // = 2 gives "%3".
                            Parm = String.Format("%{0}", i + 1);

                            // Replace substitutes every occurrence of the marker, so a text that
                            // uses one number twice gets both filled: entry 420 uses %2 twice, and
                            // Item(420, "Main", "X") puts X in both places. An argument whose
                            // marker does not appear in the text is skipped, and a marker with no
                            // matching argument stays in the returned text as written.
                            if (ReturnStr.Contains(Parm))
                                ReturnStr = ReturnStr.Replace(Parm, Params[i]);

                        } // for each Param

                    } // if params

                } // index in items

                // The text, translated or raw, with its markers filled, or String.Empty when the
                // index was past the end of the array.
                return ReturnStr;

            }
            catch (Exception oException)
            {
                // Logging here runs before the rethrow, so when the shorter overload is the caller
                // the same failure is logged once by each catch.
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, oException.Message, StartTime);
                // Rethrows the same exception object, keeping its type and message for the caller.
                throw oException;
            } // try

        } // Item

        /// <summary>
        /// For yes/no questions: the result is DialogResult.Yes or DialogResult.No, and Display
        /// makes No the default button, so pressing Enter without choosing answers No. Message is
        /// shown exactly as given, so any %n markers must already have been filled, for example by
        /// Item.
        /// </summary>
        public static DialogResult DisplayQuery(Form Parent, String Message)
        // Displays a query dialog
        {
            // Overwritten by the value WriteMethodStart returns when logging is on, so the end
            // entry written in finally starts from the time the logger reports.
            var StartTime = System.DateTime.Now;
            const string MethodName = "DisplayQuery";
            
            // Logs the parent form's name, or the placeholder "Form" when Parent is null, together
            // with the text; the null test keeps Parent.Name from being read through a null
            // reference.
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, (Parent == null) ? "Form" : Parent.Name, Message);

            try
            {
                // Display writes its own start and end entries, so one query produces two nested
                // pairs of log lines when logging is on, the inner pair under the name "Display".
                return Display(Parent, MessageType.Query, Message);
            }
            finally
            {
                // The finally block writes the end entry whether Display returns or throws; there
                // is no catch, so an exception from the dialog passes to the caller without an
                // exception entry from this method.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        } // DisplayQuery

        /// <summary>
        /// Shows a box with a single OK button and the information icon; since OK is the only
        /// button, the return value carries no choice from the user.
        /// </summary>
        public static DialogResult DisplayInformation(Form Parent, String Message)
        // Displats an information dialog
        {
            var StartTime = System.DateTime.Now;
            const string MethodName = "DisplayInformation";
            
            // Same logging pattern as DisplayQuery: parent name or "Form", then the message text,
            // with the start time replaced by the logger's value.
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, (Parent == null) ? "Form" : Parent.Name, Message);

            try
            {
                // Display adds its own start and end log entries inside this method's pair.
                return Display(Parent, MessageType.Information, Message);
            }
            finally
            {
                // Runs on both return and exception, so every logged start here gets a matching
                // end entry.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        } // DisplayInformation

        /// <summary>
        /// Same single-OK layout as DisplayInformation; in Display only the icon differs, which is
        /// the warning symbol.
        /// </summary>
        public static DialogResult DisplayWarning(Form Parent, String Message)
        // Displays a warning dialog
        {
            var StartTime = System.DateTime.Now;
            const string MethodName = "DisplayWarning";
            
            // Logs the parent form's name, or "Form" when there is no parent, before the dialog
            // opens.
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, (Parent == null) ? "Form" : Parent.Name, Message);

            try
            {
                // Hands over with MessageType.Warning, which Display maps to one OK button, the
                // warning icon and Button1 as default.
                return Display(Parent, MessageType.Warning, Message);
            }
            finally
            {
                // Written even when the dialog throws, because it sits in finally rather than
                // after the call.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        } // DisplayWarning

        /// <summary>
        /// Shows one OK button with MessageBoxIcon.Stop; the dialog differs from the information
        /// and warning ones only in its icon.
        /// </summary>
        public static DialogResult DisplayCritical(Form Parent, String Message)
        // Displays a Critical dialog
        {
            var StartTime = System.DateTime.Now;
            const string MethodName = "DisplayCritical";
            
            // The parent name is read only after the null test, so a null Parent is logged as
            // "Form".
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, (Parent == null) ? "Form" : Parent.Name, Message);

            try
            {
                // Hands over with MessageType.Critical, which Display maps to the Stop icon with
                // one OK button.
                return Display(Parent, MessageType.Critical, Message);
            }
            finally
            {
                // The end entry is written whether the dialog closes normally or throws.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }
        } // DisplayCritical

        /// <summary>
        /// Builds and shows the dialog for any MessageType; the four wrappers above are thin
        /// callers of this method, and it can also be called directly. Every dialog gets the same
        /// fixed caption, "BELMEVEL Analytics", and only buttons, icon and default button vary with
        /// msgType. The method has no catch, so a failure inside MessageBox.Show reaches the caller
        /// after the end log entry is written.
        /// </summary>
        public static DialogResult Display(Form Parent, MessageType msgType, String Message)
        // Displays the message in the correct dialog
        {
            var StartTime = System.DateTime.Now;
            const string MethodName = "Display";
            
            // Unlike the wrappers, this entry also records msgType, so the log shows which dialog
            // layout was chosen for the message.
            if (LogClass.LogRequired) StartTime = LogClass.WriteMethodStart(ClassName, MethodName, (Parent == null) ? "Form" : Parent.Name, msgType, Message);

            // These three locals are set by the switch below; every branch, including default,
            // assigns all three, which the language requires before they can be passed to
            // MessageBox.Show.
            MessageBoxButtons Buttons;
            MessageBoxIcon Icon;
            MessageBoxDefaultButton Default;

            try
            {
                // Information, Warning and Critical all give a single OK button with Button1 as
                // default and differ only in icon; Query is the only type that gets two buttons.
                switch (msgType)
                {
                    // Information: OK button with the information icon.
                    case MessageType.Information:
                        Buttons = MessageBoxButtons.OK;
                        Icon = MessageBoxIcon.Information;
                        Default = MessageBoxDefaultButton.Button1;
                        break;
                    // Query is the only layout whose result depends on the user's choice, Yes or
                    // No.
                    case MessageType.Query:
                        Buttons = MessageBoxButtons.YesNo;
                        Icon = MessageBoxIcon.Question;
                        // In a YesNo box Button2 is No, so Enter or a stray keypress chooses No
                        // rather than Yes on questions such as entry 38, which asks to confirm
                        // deleting a server.
                        Default = MessageBoxDefaultButton.Button2;
                        break;
                    // Warning: OK button with the warning icon, otherwise identical to
                    // Information.
                    case MessageType.Warning:
                        Buttons = MessageBoxButtons.OK;
                        Icon = MessageBoxIcon.Warning;
                        Default = MessageBoxDefaultButton.Button1;
                        break;
                    // Critical: the only layout that uses the Stop icon.
                    case MessageType.Critical:
                        Buttons = MessageBoxButtons.OK;
                        // MessageBoxIcon.Stop has the same value as MessageBoxIcon.Hand and
                        // MessageBoxIcon.Error, so all three show the same stop icon.
                        Icon = MessageBoxIcon.Stop;
                        Default = MessageBoxDefaultButton.Button1;
                        break;
                    // Reached for any MessageType value not handled above; the user sees a plain
                    // OK box with no icon.
                    default:
                        Buttons = MessageBoxButtons.OK;
                        Icon = MessageBoxIcon.None;
                        Default = MessageBoxDefaultButton.Button1;
                        break;
                } // switch

                // With a Parent the box is shown with that form as its owner window; with a null
                // Parent the overload without an owner is used. Either way the caption, buttons,
                // icon and default button are the ones chosen above, and the user's choice comes
                // back as the DialogResult.
                return (Parent == null) ? 
                    MessageBox.Show(Message, "BELMEVEL Analytics", Buttons, Icon, Default) :
                    MessageBox.Show(Parent, Message, "BELMEVEL Analytics", Buttons, Icon, Default);
            }
            finally
            {
                // Written whether MessageBox.Show returns or throws, pairing with the start entry
                // written before the try.
                if (LogClass.LogRequired) LogClass.WriteMethodEnd(ClassName, MethodName, StartTime);
            }

        } // Display

        #region Messages

        /// <summary>
        /// Creates a new array on each call, so calling it again discards every text changed
        /// through SetMessage. It has to run once before Item or SetMessage; until then MessageItem
        /// is null and both throw.
        /// </summary>
        public static void LoadMessages()
        // Load all the messages
        {
            // Used only for the exception log entry; a successful load writes nothing to the log.
            var StartTime = System.DateTime.Now;
            const string MethodName = "LoadMessages";
            
            try
            {

                MessageItem = new String[] {
                    /* 0 */ "The application you are trying to run cannot be run standalone. The program will now terminate.",
                    /* 1 */ "The application was called with the incorrect parameters. The program will now terminate.",
                    /* 2 */ "Invalid XML document.  '%1' value is missing.",
                    /* 3 */ "BELMEVEL Analytics running from invalid location.",
                    /* 4 */ "BELMEVEL Analytics is unable to find a valid BaseDir entry in the registry.",
                    /* 5 */ "You have been denied access to the BELMEVEL Analytics Setup program.", 
                    /* 6 */ "You have been denied access to BELMEVEL Analytics.",
                    /* 7 */ "The BELMEVEL Analytics master database has not been created.  It must be created before you can continue.",
                    /* 8 */ "The BELMEVEL Analytics master database details appear to be invalid.  This must be corrected before you can continue.",
                    /* 9 */ "One or more errors were found.  Save cancelled.",
                    /* 10 */ "SQL server connection succeeded.",
                    /* 11 */ "SQL server connection failed.",
                    /* 12 */ "SQL Login Id cannot be blank.",
                    /* 13 */ "Server name is invalid.  You must specify the server name.",
                    /* 14 */ "Could not connect to the server '%1'.",
                    /* 15 */ "BELMEVEL Analytics does not support this version of Microsoft SQL Server.",
                    /* 16 */ "An error occurred retrieving the Microsoft SQL Server version.",
                    /* 17 */ "The database already exists on server '%1'.",
                    /* 18 */ "The BELMEVEL Analytics master database details have been saved.",
                    /* 19 */ "This will recreate the Master Database.  Are you sure you want to continue?",
                    /* 20 */ "This will load the standard Analytics scripts into the Master database.  Are you sure you want to continue?",
                    /* 21 */ "If you exit without creating the Master database then BELMEVEL Analytics will be closed.  Are you sure you want to continue?",
                    /* 22 */ "Master database creation started",
                    /* 23 */ "Creating database '%1'",
                    /* 24 */ "Running SQL script '%1' on '%2'",
                    /* 25 */ "Running unknown script part",
                    /* 26 */ "Running script %1 of %2",
                    /* 27 */ "Master database creation completed",
                    /* 28 */ "Database update started",
                    /* 29 */ "Updating scripts in database '%1'",
                    /* 30 */ "Updating script '%1'",
                    /* 31 */ "Updating script %1 of %2.",
                    /* 32 */ "Deleting the upgrade file(s)",
                    /* 33 */ "Database update complete",
                    /* 34 */ "One or more errors occurred during the script update process",
                    /* 35 */ "The BELMEVEL Analytics server '%1' has not been saved. Would you like to save it?",
                    /* 36 */ "The remote BELMEVEL Analytics server '%1' has been saved.",
                    /* 37 */ "The local BELMEVEL Analytics server '%1' has been saved.",
                    /* 38 */ "Are you sure you want to delete the BELMEVEL Analytics server '%1'?",
                    /* 39 */ "The BELMEVEL Analytics server '%1' has been deleted.",
                    /* 40 */ "An error occurred saving the connection information for BELMEVEL Analytics server '%1'.",
                    /* 41 */ "The BELMEVEL Analytics server '%1' has been started.",
                    /* 42 */ "The BELMEVEL Analytics server '%1' has been stopped.",
                    /* 43 */ "The BELMEVEL Analytics server '%1' has been updated.",
                    /* 44 */ "BELMEVEL Analytics Administration services are available on '%1'.",
                    /* 45 */ "'%1' is invalid.",
                    /* 46 */ "A Local Server has already been defined for machine '%1'.",
                    /* 47 */ "A Remote Server has already been defined for machine '%1'.",
                    /* 48 */ "Could not connect to server.  Check the business layer service is started.",
                    /* 49 */ "Administration and Business layer port values cannot be the same.",
                    /* 50 */ "The site '%1' has not been saved. Would you like to save it?",
                    /* 51 */ "The site '%1' has been saved.",
                    /* 52 */ "Are you sure you want to delete the site '%1'?",
                    /* 53 */ "The site '%1' has been deleted.",
                    /* 54 */ "A reason for locking the site should be specified.",
                    /* 55 */ "Cannot deselect currently active operator.",
                    /* 56 */ "The remote BELMEVEL Analytics server '%1' has not been started.  Cannot connect to the server.",
                    /* 57 */ "Site description already in use.",
                    /* 58 */ "Business tier connection succeeded.",
                    /* 59 */ "Business tier connection failed.%1",
                    /* 60 */ "The database on server '%1' is already being used by site '%2'.",
                    /* 61 */ "The start date cannot be greater than the end date.",
                    /* 62 */ "BELMEVEL Analytics Site update started.",
                    /* 63 */ "Connecting to remote Business Tier.",
                    /* 64 */ "Connecting to local Business Tier.",
                    /* 65 */ "Saving site information to BELMEVEL Analytics Master database",
                    /* 66 */ "Saving site operator information.",
                    /* 67 */ "Saving site company information.",
                    /* 68 */ "Creating OLAP database '%1'",
                    /* 69 */ "Loading initial date dimension values",
                    /* 70 */ "BELMEVEL Analytics Site update complete",
                    /* 71 */ "Remote on '%1:%2'",
                    /* 72 */ "Local on '%1'",
                    /* 73 */ "Executing immediate scripts",
                    /* 74 */ "Executing script '%1' against database '%2'",
                    /* 75 */ "Executing script %1 of %2.",
                    /* 76 */ "Updating diagnostic scripts in database '%1'",
                    /* 77 */ "Updating diagnostic script '%1'",
                    /* 78 */ "Updating diagnostic script %1 of %2.",
                    /* 79 */ "Incrementing Analytics user count",
                    /* 80 */ "Checking Master database settings",
                    /* 81 */ "Checking user permissions",
                    /* 82 */ "Translating global items",
                    /* 83 */ "Getting current BELMEVEL Base folder",
                    /* 84 */ "Loading BELMEVEL translation",
                    /* 85 */ "Creating Staging tables",
                    /* 86 */ "Database name cannot contain spaces",
                    /* 87 */ "Creating initial Fiscal date definitions",
                    /* 88 */ "Creating initial source filter table entries",
                    /* 89 */ "The Date Dimensions start value must be less than the end value",
                    /* 90 */ "The Date Dimensions range has been set.",
                    /* 91 */ "The company '%1' has not been saved. Would you like to save it?",
                    /* 92 */ "An error occurred saving the details for company '%1'.",
                    /* 93 */ "The company '%1' has been saved.",
                    /* 94 */ "Company name already in use.",
                    /* 95 */ "New database name cannot be blank.",
                    /* 96 */ "Collation cannot be blank.",
                    /* 97 */ "BELMEVEL Analytics server name cannot be blank.",
                    /* 98 */ "BELMEVEL Analytics server name is invalid.",
                    /* 99 */ "Analytics Company name cannot be blank.",
                    /* 100 */ "Fiscal Period 1 definition cannot be blank.",
                    /* 101 */ "Fiscal Period 2 definition cannot be blank.",
                    /* 102 */ "Fiscal Period 3 definition cannot be blank.",
                    /* 103 */ "Fiscal Period 4 definition cannot be blank.",
                    /* 104 */ "Fiscal Period 5 definition cannot be blank.",
                    /* 105 */ "Fiscal Period 6 definition cannot be blank.",
                    /* 106 */ "Fiscal Period 7 definition cannot be blank.",
                    /* 107 */ "Fiscal Period 8 definition cannot be blank.",
                    /* 108 */ "Fiscal Period 9 definition cannot be blank.",
                    /* 109 */ "Fiscal Period 10 definition cannot be blank.",
                    /* 110 */ "Fiscal Period 11 definition cannot be blank.",
                    /* 111 */ "Fiscal Period 12 definition cannot be blank.",
                    /* 112 */ "Diagnostic description cannot be blank.",
                    /* 113 */ "Target type cannot be blank.",
                    /* 114 */ "Diagnostic script cannot be blank.",
                    /* 115 */ "Default site cannot be blank.",
                    /* 116 */ "Administration port cannot be blank.",
                    /* 117 */ "Business port cannot be blank.",
                    /* 118 */ "Web Service path cannot be blank.",
                    /* 119 */ "Site description cannot be blank.",
                    /* 120 */ "SQL database name cannot be blank.",
                    /* 121 */ "SQL Server name cannot be blank.",
                    /* 122 */ "Analysis database name cannot be blank.",
                    /* 123 */ "Analysis Server name cannot be blank.",
                    /* 124 */ "Company unavailable, incorrect database format",
                    /* 125 */ "Company unavailable, incorrect version",
                    /* 126 */ "Company unavailable, not licensed for Analytics",
                    /* 127 */ "Company unavailable, no Viewer seats",
                    /* 128 */ "Company available for selection",
                    /* 129 */ "An error occurred retrieving the latest Site version",
                    /* 130 */ "An error occurred retrieving the current user's general settings",
                    /* 131 */ "An error occurred retrieving the current user's main form settings",
                    /* 132 */ "An error occurred retrieving the current user's viewer settings",
                    /* 133 */ "An error occurred logging into Analytics",
                    /* 134 */ "An error occurred inserting default values for company '%1'",
                    /* 135 */ "An error occurred saving the value for setting '%1'",
                    /* 136 */ "An error occurred retrieving the list of SQL Servers",
                    /* 137 */ "An error occurred retrieving the list of databases on SQL server '%1'",
                    /* 138 */ "An error occurred checking the SQL database '%1'",
                    /* 139 */ "An error occurred deleting the server '%1'",
                    /* 140 */ "An error occurred loading the settings for the '%1' control",
                    /* 141 */ "An error occurred saving the server information for server '%1'",
                    /* 142 */ "An error occurred starting the server '%1'",
                    /* 143 */ "An error occurred setting the server status for server '%1'",
                    /* 144 */ "An error occurred stoping the server '%1'",
                    /* 145 */ "An error occurred updating the server '%1'",
                    /* 146 */ "An error occurred retrieving the list of Windows NT Servers",
                    /* 147 */ "An error occurred retrieving the list of BELMEVEL Analytics Servers",
                    /* 148 */ "An error occurred deleting the site '%1'",
                    /* 149 */ "An error occurred setting the date dimension range for the site '%1'",
                    /* 150 */ "An error occurred saving the site information for site '%1'",
                    /* 151 */ "Null value returned from Business layer routine",
                    /* 152 */ "An error occurred deleting the operator information for site '%1'",
                    /* 153 */ "An error occurred saving the operator information for site '%1'",
                    /* 154 */ "An error occurred deleting the company information for site '%1'",
                    /* 155 */ "An error occurred saving the company information for site '%1'",
                    /* 156 */ "An error occurred inserting default values for operator code '%1'",
                    /* 157 */ "An error occurred retrieving the details for operator '%1'",
                    /* 158 */ "An error occurred retrieving the operator details for site '%1'",
                    /* 159 */ "An error occurred retrieving the company details for Site '%1'",
                    /* 160 */ "An error occurred retrieving the list of BELMEVEL Analytics Sites",
                    /* 161 */ "An error occurred retrieving the list of BELMEVEL Analytics Companies",
                    /* 162 */ "An error occurred checking if the database '%1' exists",
                    /* 163 */ "An error occurred creating the SQL database '%1'",
                    /* 164 */ "An error occurred creating the staging table '%1'",
                    /* 165 */ "An error occurred running the '%1' SQL script against the the '%2' database",
                    /* 166 */ "An error occurred setting the date dimension range on database '%1'",
                    /* 167 */ "An error occurred creating the OLAP database '%1'",
                    /* 168 */ "An error occurred creating the Analytics Stage table control records in database '%1'",
                    /* 169 */ "An error occurred retrieving the site details for site '%1'",
                    /* 170 */ "An error occurred retrieving the list of OLAP databases on Analysis Services server '%1'",
                    /* 171 */ "An error occurred retrieving the list of collations on SQL server '%1'",
                    /* 172 */ "An unspecified Business layer error has occurred",
                    /* 173 */ "An error occurred retrieving the Site database company details for company '%1'",
                    /* 174 */ "An error occurred retrieving the details for the BELMEVEL Analytics Server '%1'",
                    /* 175 */ "An error occurred retrieving the details for company '%1'",
                    /* 176 */ "An error occurred retrieving the Companies per Site details",
                    /* 177 */ "An error occurred creating the folder '%1'",
                    /* 178 */ "An error occurred saving the Company details for Site '%1'",
                    /* 179 */ "An error occurred retrieving the list of BELMEVEL Analytics Operators",
                    /* 180 */ "A reason for locking the operator should be specified.",
                    /* 181 */ "An error occurred retrieving the list of Sites for Operator '%1'",
                    /* 182 */ "An error occurred retrieving the list of Templates for Operator '%1'",
                    /* 183 */ "The operator has not been given access to any analytics sites",
                    /* 184 */ "An error occurred retrieving the list of Cubes for Operator '%1'",
                    /* 185 */ "An error occurred retrieving the list of Books for Operator '%1'",
                    /* 186 */ "The operator '%1' has not been saved. Would you like to save it?",
                    /* 187 */ "An error occurred saving the details for operator '%1'.",
                    /* 188 */ "The operator '%1' has been saved.",
                    /* 189 */ "An error occurred saving the Template details for operator '%1'.",
                    /* 190 */ "An error occurred saving the Book details for operator '%1'.",
                    /* 191 */ "An error occurred saving the Cube details for operator '%1'.",
                    /* 192 */ "One or more of the SQL connection details has been changed.  Please test the SQL Server connection.",
                    /* 193 */ "The variable '%1' has not been saved. Would you like to save it?",
                    /* 194 */ "An error occurred saving the details for variable '%1'.",
                    /* 195 */ "The variable '%1' has been saved.",
                    /* 196 */ "Are you sure you want to delete the variable '%1'?",
                    /* 197 */ "An error occurred deleting the variable '%1'?",
                    /* 198 */ "The variable '%1' has been deleted.",
                    /* 199 */ "BELMEVEL Analytics currently does not support named instances of Analysis Services.",
                    /* 200 */ "Integration Server name cannot be blank.",
                    /* 201 */ "SQL Server Integration Services does not support named instances.",
                    /* 202 */ "Analysis server connection succeeded.",
                    /* 203 */ "Analysis server connection failed.",
                    /* 204 */ "The Analysis Server details has been changed.  Please test the Analysis Server connection.",
                    /* 205 */ "An error occurred retrieving the list of Global Variables",
                    /* 206 */ "The Variable file '%1' has been imported",
                    /* 207 */ "Variable name cannot be blank.",
                    /* 208 */ "The Variable '%1' already exists on the Analytics database",
                    /* 209 */ "Variable description cannot be blank.",
                    /* 210 */ "Variable value cannot be blank.",
                    /* 211 */ "An error occurred retrieving the date dimension details for site '%1'",
                    /* 212 */ "An error occurred retrieving the fiscal period dimension details for site '%1'",
                    /* 213 */ "An error occurred saving the fiscal period information for site '%1'",
                    /* 214 */ "Invalid import file selected.  The import file must be a XML file.",
                    /* 215 */ "Invalid document root node.  Expected '%1' but found '%2'.",
                    /* 216 */ "Are you sure you want to delete the selected variables?",
                    /* 217 */ "The variables have been deleted.",
                    /* 218 */ "The variables have been exported.",
                    /* 219 */ "The analysis object '%1' has not been saved. Would you like to save it?",
                    /* 220 */ "An error occurred retrieving the list of BELMEVEL Analytics Cubes.",
                    /* 221 */ "An error occurred retrieving the list of BELMEVEL Analytics Dimensions.",
                    /* 222 */ "An error occurred retrieving the list of BELMEVEL Analytics Analysis Objects.",
                    /* 223 */ "Inserting the orphan records.",
                    /* 224 */ "An error occurred inserting the Orphan records into database '%1' for company '%2'.",
                    /* 225 */ "Database re-index complete.",
                    /* 226 */ "An error occurred retrieving the list Cubes for the analysis object '%1'.",
                    /* 227 */ "An error occurred retrieving the list Dimensions for the analysis object '%1'.",
                    /* 228 */ "An error occurred saving the details for analysis object '%1'.",
                    /* 229 */ "The analysis object '%1' has been saved.",
                    /* 230 */ "An error occurred saving the Cube details for analysis object '%1'.",
                    /* 231 */ "An error occurred saving the Dimension details for analysis object '%1'.",
                    /* 232 */ "An error occurred retrieving the details for analysis object '%1'.",
                    /* 233 */ "Analysis Object name cannot be blank.",
                    /* 234 */ "The analysis object '%1' already exists on the Analytics database.",
                    /* 235 */ "Analysis object description cannot be blank.",
                    /* 236 */ "Analysis object package name cannot be blank.",
                    /* 237 */ "Are you sure you want to delete the analysis object '%1'?",
                    /* 238 */ "An error occurred deleting the analysis object '%1'?",
                    /* 239 */ "The analysis object '%1' has been deleted.",
                    /* 240 */ "Standard analysis objects cannot be deleted.",
                    /* 241 */ "An error occurred retrieving the list of BELMEVEL Analytics Templates",
                    /* 242 */ "The template '%1' has not been saved. Would you like to save it?",
                    /* 243 */ "An error occurred saving the operator cube information for site '%1'",
                    /* 244 */ "An error occurred saving the operator book information for site '%1'",
                    /* 245 */ "An error occurred saving the operator template information for site '%1'",
                    /* 246 */ "Are you sure you want to delete the template '%1'?",
                    /* 247 */ "An error occurred deleting the template '%1'",
                    /* 248 */ "The BELMEVEL Analytics template '%1' has been deleted",
                    /* 249 */ "The Analysis Objects have been exported.",
                    /* 250 */ "The Analysis object file '%1' has been imported",
                    /* 251 */ "The Import file '%1' contains the invalid Cube name '%2'.  \nImport cancelled.",
                    /* 252 */ "The Import file '%1' contains the invalid Dimension name '%2'.  \nImport cancelled.",
                    /* 253 */ "An error occurred saving the details for analysis object '%1'.",
                    /* 254 */ "An error occurred retrieving the details for cube '%1'.",
                    /* 255 */ "An error occurred retrieving the details for dimension '%1'.",
                    /* 256 */ "Are you sure you want to delete the selected analysis objects?",
                    /* 257 */ "The analysis objects have been deleted.",
                    /* 258 */ "An error occurred retrieving the list Analysis Objects for the Template '%1'.",
                    /* 259 */ "An error occurred retrieving the list Definitions for the Template '%1'.",
                    /* 260 */ "Template name cannot be blank.",
                    /* 261 */ "The template '%1' already exists on the Analytics database.",
                    /* 262 */ "Template description cannot be blank.",
                    /* 263 */ "At least one analysis object must be selected (select Analysis Objects Pane).",
                    /* 264 */ "At least one measure must be defined (select Measures Pane).",
                    /* 265 */ "Standard templates cannot be deleted.",
                    /* 266 */ "Are you sure you want to delete the selected templates?",
                    /* 267 */ "The templates have been deleted.",
                    /* 268 */ "Cannot delete analysis object '%1'. It is used in one or more templates.",
                    /* 269 */ "Measure name cannot be blank.",
                    /* 270 */ "The measure '%1' already exists for template '%2'.",
                    /* 271 */ "Measure statement cannot be blank.",
                    /* 272 */ "Are you sure you want to delete the measure '%1'?",
                    /* 273 */ "An error occurred saving the details for template '%1'.",
                    /* 274 */ "An error occurred retrieving the details for template '%1'.",
                    /* 275 */ "An error occurred saving the Analysis object details for template '%1'.",
                    /* 276 */ "An error occurred saving the Measure details for template '%1'.",
                    /* 277 */ "An error occurred deleting the Measure details for template '%1'.",
                    /* 278 */ "The template '%1' has been saved.",
                    /* 279 */ "The Templates have been exported.",
                    /* 280 */ "An error occurred updating the template details for analysis object '%1'.",
                    /* 281 */ "The Template file '%1' has been imported",
                    /* 282 */ "Select a valid Site.",
                    /* 283 */ "Job name cannot be blank.",
                    /* 284 */ "Enter a valid Job name.",
                    /* 285 */ "Select one or more items to add as job steps.",
                    /* 286 */ "An error occurred retrieving the list of Cubes.",
                    /* 287 */ "One or more cubes must be selected.",
                    /* 288 */ "One or more analysis objects must be selected.",
                    /* 289 */ "An error occurred retrieving the list of SQL Server schedules.",
                    /* 290 */ "Are you sure you want to delete the schedule '%1'?",
                    /* 291 */ "The schedule '%1' is being used by one or more jobs.  Are you sure you want to delete it?",
                    /* 292 */ "An error occurred deleting the schedule '%1'.",
                    /* 293 */ "The schedule '%1' has been deleted.",
                    /* 294 */ "A schedule already exists with the name '%1'.",
                    /* 295 */ "An error occurred saving the details for schedule '%1'.",
                    /* 296 */ "Analysis object history period cannot be zero.",
                    /* 297 */ "Custom Analysis Object name cannot start with '%1'.",
                    /* 298 */ "An error occurred retrieving the list of jobs for SQL Server '%1'.",
                    /* 299 */ "An error occurred retrieving the list of SQL Server schedules for job '%1'.",
                    /* 300 */ "An error occurred retrieving the history for job '%1'.",
                    /* 301 */ "An error occurred retrieving the list of Analysis objects for cube '%1'.",
                    /* 302 */ "An error occurred retrieving the load stored procedures for cube '%1'.",
                    /* 303 */ "An error occurred retrieving the list of Dimensions for cube '%1'.",
                    /* 304 */ "SQL Server jobs can have a maximum of 255 steps.  The current selection would result in more than 255 steps.",
                    /* 305 */ "BELMEVEL Analytics job creation started.",
                    /* 306 */ "Creating packages on Integration server '%1'.",
                    /* 307 */ "Creating packages for company '%1'.",
                    /* 308 */ "Creating package for table '%1'.",
                    /* 309 */ "An error occurred creating the SSIS package for table '%1'.",
                    /* 310 */ "Creating job '%1' on SQL server '%2'.",
                    /* 311 */ "An error occurred creating the job '%1' on SQL server '%2'.",
                    /* 312 */ "Adding ETL job steps.",
                    /* 313 */ "Adding job steps for company '%1'.",
                    /* 314 */ "Adding step '%1'.",
                    /* 315 */ "An error occurred adding the step '%1' to job '%2'.",
                    /* 316 */ "Adding update job steps.",
                    /* 317 */ "Adding process dimension job steps.",
                    /* 318 */ "Adding process cube job steps.",
                    /* 319 */ "Adding schedules to job.",
                    /* 320 */ "Adding schedule '%1'.",
                    /* 321 */ "An error occurred adding the schedule '%1' to job '%2'.",
                    /* 322 */ "BELMEVEL Analytics job creation complete.",
                    /* 323 */ "Are you sure you want to delete the job '%1'?",
                    /* 324 */ "An error occurred deleting the job '%1'?",
                    /* 325 */ "The job '%1' has been deleted.",
                    /* 326 */ "Are you sure you want to delete all history for job '%1'?",
                    /* 327 */ "An error occurred deleting the history for job '%1'?",
                    /* 328 */ "The history for job '%1' has been deleted.",
                    /* 329 */ "An error occurred retrieving the list of steps for Job '%1'.",
                    /* 330 */ "The job '%1' has not been saved. Would you like to save it?",
                    /* 331 */ "Job name cannot be blank.",
                    /* 332 */ "Job description cannot be blank.",
                    /* 333 */ "The job '%1' already exists on the SQL Server '%2'.",
                    /* 334 */ "An error occurred retrieving the details for job '%1'.",
                    /* 335 */ "Are you sure you want to start the job '%1'?",
                    /* 336 */ "Are you sure you want to start the job '%1' at step '%2'?",
                    /* 337 */ "Are you sure you want to stop the job '%1'?",
                    /* 338 */ "An error occurred saving the details for job '%1'",
                    /* 339 */ "An error occurred detaching the schedule '%1' from job '%2'.",
                    /* 340 */ "The job '%1' has been saved.",
                    /* 341 */ "An error occurred retrieving the list of Diagnostics.",
                    /* 342 */ "The diagnostic '%1' has not been saved. Would you like to save it?",
                    /* 343 */ "An error occurred saving the details for diagnostic '%1'.",
                    /* 344 */ "The diagnostic '%1' has been saved.",
                    /* 345 */ "Are you sure you want to delete the diagnostic '%1'?",
                    /* 346 */ "Are you sure you want to delete the selected diagnostics?",
                    /* 347 */ "An error occurred deleting the diagnostic '%1'.",
                    /* 348 */ "The diagnostic '%1' has been deleted.",
                    /* 349 */ "The diagnostic scripts have been deleted.",
                    /* 350 */ "Could not load the file, please check that the file name and path are correct and that the file is not locked.",
                    /* 351 */ "The Diagnostic script '%1' already exists on the Analytics database.",
                    /* 352 */ "Target type cannot be blank.",
                    /* 353 */ "Diagnostic script cannot be blank.",
                    /* 354 */ "The diagnostic scripts have been exported.",
                    /* 355 */ "The Diagnostic file '%1' has been imported.",
                    /* 356 */ "BELMEVEL Analytics diagnostic run started",
                    /* 357 */ "Running script against database '%1' on server '%2'",
                    /* 358 */ "An error occurred running the script agaisnt database '%1'.",
                    /* 359 */ "BELMEVEL Analytics diagnostic run complete",
                    /* 360 */ "An error occurred retrieving the details for site '%1'",
                    /* 361 */ "You cannot remove the menu.  At least one menu must be shown.",
                    /* 362 */ "An error occurred retrieving the details for book '%1'",
                    /* 363 */ "An error occurred retrieving the list of Books for Site '%1'",
                    /* 364 */ "Reason: %1",
                    /* 365 */ "No reason given by administrator.",
                    /* 366 */ "The site '%1' has been stopped by your Analytics Administrator.",
                    /* 367 */ "The site '%1' has been locked by your Analytics Administrator.",
                    /* 368 */ "The structure of book '%1' has changed.  It must be saved before you can continue. Would you like to save it?",
                    /* 369 */ "Please select a book item to delete.",
                    /* 370 */ "Are you sure you want to delete the book '%1'?",
                    /* 371 */ "An error occurred deleting the book '%1'.",
                    /* 372 */ "The book '%1' has been deleted.",
                    /* 373 */ "Are you sure you want to delete the category '%1' from book '%2'?",
                    /* 374 */ "The category '%1' in book '%2' has been deleted.",
                    /* 375 */ "Are you sure you want to delete the view '%1' from category '%2'?",
                    /* 376 */ "The view '%1' in category '%2' has been deleted.",
                    /* 377 */ "Book description cannot be blank.",
                    /* 378 */ "Please re-enter the password.",
                    /* 379 */ "Passwords do not match.",
                    /* 380 */ "The book will not be visible in the Viewer until you give one or more users access to it.",
                    /* 381 */ "An error occurred saving the book '%1'.",
                    /* 382 */ "An error occurred saving the category '%1' for book '%2'.",
                    /* 383 */ "An error occurred retrieving the list of Categories for Book '%1'.",
                    /* 384 */ "An error occurred retrieving the list of Views for Category '%1' of Book '%2'.",
                    /* 385 */ "An error occurred retrieving the list of Books for Site '%1'.",
                    /* 386 */ "The Book '%1' already exists for site '%2'.",
                    /* 387 */ "Open of book '%1' cancelled.",
                    /* 388 */ "Incorrect password entered.",
                    /* 389 */ "An error occurred deleting the views for category '%1'.",
                    /* 390 */ "An error occurred deleting the category '%1' from book '%2'.",
                    /* 391 */ "An error occurred deleting the view '%1' from category '%2'.",
                    /* 392 */ "An error occurred saving the view '%1' for category '%2'.",
                    /* 393 */ "The View '%1' has been updated",
                    /* 394 */ "Invalid Analysis Object name '%1'.  Analysis object name must be a standard BELMEVEL table.",
                    /* 395 */ "The Import file '%1' contains an invalid Analysis Object name.  \n%2  \nImport cancelled.",
                    /* 396 */ "An error occurred retriving the tree view node at the cursor position",
                    /* 397 */ "An error occurred retriving the tree view control",
                    /* 398 */ "An error occurred retriving the selected viewer node",
                    /* 399 */ "SQL Server name cannot be '(Local)'.  Please change the ODBC settings on the BELMEVEL server to use the actual server name.",
                    /* 400 */ "BELMEVEL ODBC SQL Server name cannot be '(Local)'.  Please change the ODBC settings on the BELMEVEL server to use the actual server name.",
                    /* 401 */ "An error occurred deleting the Analytics Stage table control records in database '%1'",
                    /* 402 */ "The Assembly versions do not match on the client and the BELMEVEL Analytics Server. Please update the BELMEVEL Analytics Server",
                    /* 403 */ "Could not connect to '%1' to retreive the server side assembly versions.",
                    /* 404 */ "An error occurred retreiving the client side assembly versions.",
                    /* 405 */ "An error occurred retrieving the list of Analysis objects for dimension '%1'.",
                    /* 406 */ "An error occurred retrieving the list of Cubes for dimension '%1'.",
                    /* 407 */ "An error occurred retrieving the list of BELMEVEL Analytics Stored Procedures.",
                    /* 408 */ "An error occurred retrieving the list of Stored Procedures for database '%1'",
                    /* 409 */ "An error occurred retrieving the list of OLAP objects for database '%1'",
                    /* 410 */ "An error occurred retrieving the list of BELMEVEL Analytics Functions.",
                    /* 411 */ "An error occurred retrieving the list of Functions for database '%1'",
                    /* 412 */ "An error occurred retrieving the list of BELMEVEL Analytics Tables.",
                    /* 413 */ "An error occurred retrieving the list of Tables for database '%1'",
                    /* 414 */ "An error occurred retrieving the list of BELMEVEL Analytics Views.",
                    /* 415 */ "An error occurred retrieving the list of Views for database '%1'",
                    /* 416 */ "An error occurred retrieving the list of Dimensions for Analysis object '%1'.",
                    /* 417 */ "Cannot create a new job for site '%1', it has not been converted to version '%2'.",
                    /* 418 */ "An error occured converting the BELMEVEL Analytics Master database to version '%1' while running the script '%2'.",
                    /* 419 */ "Could not connect to remote server.  Check the administration layer service is started.",
                    /* 420 */ "The site '%1' can not be converted.  All companies linked to the site must be on version '%2'.\n Please check that all companies are on version %2 and that the company information has been saved to the master database.",
                    /* 421 */ "An error occurred retrieving the list of tables and columns for database '%1'.",
                    /* 422 */ "This will convert site '%1' to the BELMEVEL %2 database format.",
                    /* 423 */ "An error occurred retrieving the company key type information for company code '%1'.",
                    /* 424 */ "An error occured converting the BELMEVEL Analytics Site Stage and Temp tables to version '%1'.",
                    /* 425 */ "An error occured converting the BELMEVEL Analytics SQL dDatabase to version '%1'.",
                    /* 426 */ "An error occured converting the BELMEVEL Analytics SQL data to version '%1'.",
                    /* 427 */ "An error occured converting the BELMEVEL Analytics OLAP database to version '%1'.",
                    /* 428 */ "Site conversion started",
                    /* 429 */ "Site conversion failed",
                    /* 430 */ "Site conversion complete",
                    /* 431 */ "An error occured retrieving the source filter records from company '%1' on site '%2'.",
                    /* 432 */ "An error occured updating the source filter records for company '%1' on site '%2'.",
                    /* 433 */ "An error occured updating the version for site '%1' to '%2'.",
                    /* 434 */ "Could not retrieve master database company id for company '%1'.",
                    /* 435 */ "An error occured create the database diagnostic tables.",
                    /* 436 */ "An error occured truncating the table '%1'.",
                    /* 437 */ "An error occured inserting the Diagnostic settings for company code '%1'.",
                    /* 438 */ "An error occured running a Bulk Insert for the '%1' table on database '%2'.",
                    /* 439 */ "An error occured running the database analysis script against database '%1'.",
                    /* 440 */ "An error occured retrieving the constraints to be dropped for site '%1'.",
                    /* 441 */ "An error occured retrieving the constraints to be recreated for site '%1'.",
                    /* 442 */ "An error occured retrieving the list of empty tables for site '%1'.",
                    /* 443 */ "An error occured dropping the database constraints for site '%1'.",
                    /* 444 */ "An error occured recreating the database constraints for site '%1'.",
                    /* 445 */ "An error occured retrieving the list of tables to convert for site '%1'.",
                    /* 446 */ "An error occured retrieving the list of user created for site '%1'.",
                    /* 447 */ "An error occured retrieving the user columns for site '%1'.",
                    /* 448 */ "An error occurred deleting SSIS ETL packages for the site '%1'.",
                    /* 449 */ "An error occurred copying the BCP file '%1' to the Analytics server '%2'.",
                    /* 450 */ "The site '%1' cannot be saved because it is not on the latest version.\r\nConvert the site to version '%2' first (current version is '%3').",
                    /* 451 */ "An error occurred inserting the company default value for site '%1'",
                    /* 452 */ "Custom columns are not supported on the 'Temp_' tables.\n\nConversion cancelled.",
                    /* 453 */ "An error occured retrieving the list of SSIS packages from company '%1' on site '%2'.",
                    /* 454 */ "An error occured converting the SQL database '%1' to version '%2'.",
                    /* 455 */ "An error occured converting the SQL database '%1' to version '%2'.",
                    /* 456 */ "Conversion to %1 required",
                    /* 457 */ "An error occured retrieving the table analysis information for site '%1'.",
                    /* 458 */ "An error occured retrieving the user object analysis information for site '%1'.",
                    /* 459 */ "An error occurred renaming the OLAP database '%1'.",
                    /* 460 */ "An error occurred dropping the OLAP database '%1'.",
                    /* 461 */ "An error occured retrieving the null company id count for site '%1'.",
                    /* 462 */ "An error occurred retrieving the Microsoft Analysis Services Server version.",
                    /* 463 */ "BELMEVEL Analytics does not support this version of Microsoft Analysis Services Server.",
                    /* 464 */ "An error occured retrieving the Analysis Server mode for server '%1'.",
                    /* 465 */ "Analysis Server '%1' has not been installed in Multidimensional mode. BELMEVEL Analytics requires the server be installed in Multidimensional mode.",
                    /* 466 */ "An error occured retrieving the Analysis Server collation for server '%1'.",
                    /* 467 */ "The collation for Analysis Server '%1' does not match the collation selected against the Site SQL database '%2..%3'.",
                    /* 468 */ "The collation for Company database '%1' does not match the collation selected against the Site SQL database '%2'.",
                    /* 469 */ "An error occured retrieving the collation for the database '%1'.",
                    /* 470 */ "The site and selected company collations must be the same:"
                 
                 }; // end items
            }
            catch (Exception oException)
            {
                // Logs only the exception message and start time, and only when logging is on.
                if (LogClass.LogRequired) LogClass.WriteMethodException(ClassName, MethodName, oException.Message, StartTime);
                // Rethrows the same exception object, so the caller still sees the original
                // failure.
                throw oException;
            } // try
        } // LoadMessages


        #endregion

        // Message numbers by name, for the forms that refer to them that way.
        public static class CommonMsg
        {
            /// <summary>
            /// Index 130, the error for failing to retrieve the current user's general settings; it
            /// takes no arguments and must track that text's position in LoadMessages.
            /// </summary>
            public const int NoUserSettings = 130;
        }

        /// <summary>
        /// Named indexes for measure-related texts. Each constant is a raw position in MessageItem,
        /// so Item(MaintainMeasure.MeasureExists, m, t) is the same call as Item(270, m, t).
        /// </summary>
        public static class MaintainMeasure
        {
            /// <summary>
            /// Index 259, the error for failing to retrieve a template's definitions list; it takes
            /// the template name as %1.
            /// </summary>
            public const int CouldNotRetrieveMeasures = 259;
            /// <summary>
            /// Index 269, the blank measure name text; it has no placeholders, so any arguments
            /// passed are ignored.
            /// </summary>
            public const int NameCannotBeBlank = 269;
            /// <summary>
            /// Index 270 takes two arguments, %1 the measure and %2 the template:
            /// Item(MeasureExists, "Margin", "Sales") gives "The measure 'Margin' already exists
            /// for template 'Sales'."
            /// </summary>
            public const int MeasureExists = 270;
        }

        /// <summary>
        /// Holds one named index into the same message array.
        /// </summary>
        public static class MaintainObject
        {
            /// <summary>
            /// Index 271, the text saying a measure statement cannot be blank; it has no
            /// placeholders.
            /// </summary>
            public const int StatementCannotBeBlank = 271;
        }

    } // Class
} // Namespace
