/*
 * Holds one company's identity and a SQL Server connection string, built once in the constructor
 * from either integrated Windows security or a SQL login. Both constructors run the same steps.
 * The second also stores LocalDescription, which the first leaves null. A stored password is
 * passed through GlobalHelper.DecryptString before it goes into the string. The properties can be
 * set later, but DbConn is not rebuilt when they change.
 */
namespace BELMEVEL.Analytics.Classes
{

    internal class CompanyClass
    {
        #region Accessors

        internal int Id { get; set; }

        /// <summary>
        /// Filled from the SiteCompanyId argument, not from id.
        /// </summary>
        internal int Site_Id { get; set; }

        internal string Code { get; set; }

        internal string Description { get; set; }

        internal string LocalDescription { get; set; }

        /// <summary>
        /// The full connection string, set only by the constructors from the server, database and
        /// credential arguments.
        /// </summary>
        internal string DbConn { get; set; }

        #endregion

        #region Constructor

        internal CompanyClass(int id, string code, string description, bool UseNtSecurity, string SQLServer, 
            string Database, string LoginId, string Password, int SiteCompanyId)
        {
            Id = id;
            Site_Id = SiteCompanyId;
            Code = code;
            Description = description;

            // With integrated security, LoginId and Password are ignored and the string carries no
            // credentials.
            if (UseNtSecurity)
            {
                DbConn = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;",
                    SQLServer, Database);
            }
            else
            {
                var decPassword = string.Empty;
                // Decryption is skipped for a null or empty Password, so the string then ends up
                // with an empty "Password=" value.
                if (!string.IsNullOrEmpty(Password))
                {
                    decPassword = GlobalHelper.DecryptString(Password);
                }

                // string.Format inserts the values as given: server "S", database "D", login "u"
                // and decrypted "p" give "Data Source=S;Initial Catalog=D;User
                // Id=u;Password=p;...".
                DbConn = string.Format(
                    "Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;",
                    SQLServer, Database, LoginId, decPassword);
            }
        }


        /// <summary>
        /// Same steps as the first constructor, plus localDescription, so an edit to either
        /// connection-string branch should be made in both.
        /// </summary>
        internal CompanyClass(int id, string code, string description, string localDescription, bool UseNtSecurity, string SQLServer,
            string Database, string LoginId, string Password, int SiteCompanyId)
        {
            Id = id;
            Site_Id = SiteCompanyId;
            Code = code;
            Description = description;
            LocalDescription = localDescription;

            if (UseNtSecurity)
            {
                DbConn = string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Auto Translate = False;",
                    SQLServer, Database);
            }
            else
            {
                var decPassword = string.Empty;
                if (!string.IsNullOrEmpty(Password))
                {
                    decPassword = GlobalHelper.DecryptString(Password);
                }

                DbConn = string.Format(
                    "Data Source={0};Initial Catalog={1};User Id={2};Password={3};Auto Translate = False;Persist Security Info=True;",
                    SQLServer, Database, LoginId, decPassword);
            }
        }


        #endregion
    }
}
