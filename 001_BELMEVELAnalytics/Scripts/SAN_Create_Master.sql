-- Master database of BELMEVEL Analytics (PostgreSQL). FormUpdate runs each part between the break markers on its own.
CREATE TABLE sysaf_ServerMaster (
    "Server_Id" serial PRIMARY KEY,
    "Server_UseWebService" boolean NOT NULL DEFAULT false,
    "Server_MachineName" text NOT NULL DEFAULT '',
    "Server_Connection_Method" integer NOT NULL DEFAULT 0,
    "Server_AdminPort" text NOT NULL DEFAULT '',
    "Server_Port" text NOT NULL DEFAULT '',
    "Server_Stopped" boolean NOT NULL DEFAULT false,
    "Server_StoppedReason" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_SiteMaster (
    "Site_Id" serial PRIMARY KEY,
    "Server_Id" integer NOT NULL REFERENCES sysaf_ServerMaster,
    "Site_Description" text NOT NULL UNIQUE,
    "Site_Locked" boolean NOT NULL DEFAULT false,
    "Site_LockedReason" text NOT NULL DEFAULT '',
    "Site_SQLServer" text NOT NULL DEFAULT '',
    "Site_SQLUseNtSecurity" boolean NOT NULL DEFAULT false,
    "Site_SQLLoginId" text NOT NULL DEFAULT '',
    "Site_SQLPassword" text NOT NULL DEFAULT '',
    "Site_SQLCollation" text NOT NULL DEFAULT '',
    "Site_SQLDatabase" text NOT NULL DEFAULT '',
    "Site_StagingDatabase" text NOT NULL DEFAULT '',
    "Site_SubjectDatabase" text NOT NULL DEFAULT '',
    "Site_OLAPServer" text NOT NULL DEFAULT '',
    "Site_OLAPVersion" integer NOT NULL DEFAULT 0,
    "Site_OLAPDatabase" text NOT NULL DEFAULT '',
    "Site_SSISServer" text NOT NULL DEFAULT '',
    "Site_Version" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_CompanyMaster (
    "Company_Id" serial PRIMARY KEY,
    "Company_Code" text NOT NULL UNIQUE,
    "Company_LocalDescription" text NOT NULL DEFAULT '',
    "Company_SQLServer" text NOT NULL DEFAULT '',
    "Company_UseNtSecurity" boolean NOT NULL DEFAULT false,
    "Company_SQLLoginId" text NOT NULL DEFAULT '',
    "Company_SQLPassword" text NOT NULL DEFAULT '',
    "Company_Database" text NOT NULL DEFAULT '',
    "Company_Enabled" boolean NOT NULL DEFAULT false,
    "Company_UseOperCredentials" boolean NOT NULL DEFAULT false,
    "Company_Version" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_SiteCompanies (
    "Site_Id" integer REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "Company_Id" integer REFERENCES sysaf_CompanyMaster ON DELETE CASCADE,
    PRIMARY KEY ("Site_Id", "Company_Id"));

CREATE TABLE sysaf_UserMaster (
    "User_Id" serial PRIMARY KEY,
    "User_Code" text NOT NULL UNIQUE,
    "User_LoggedIn" boolean NOT NULL DEFAULT false,
    "User_Locked" boolean NOT NULL DEFAULT false,
    "User_AutomaticLogin" boolean NOT NULL DEFAULT false,
    "User_AllowViewTemplates" boolean NOT NULL DEFAULT false,
    "User_AllowViewBooks" boolean NOT NULL DEFAULT false,
    "User_AllowCreateBooks" boolean NOT NULL DEFAULT false,
    "User_AllowChangeBooks" boolean NOT NULL DEFAULT false,
    "User_AllowDeleteBooks" boolean NOT NULL DEFAULT false,
    "User_AllowViewCubes" boolean NOT NULL DEFAULT false,
    "User_DefaultSite" integer NOT NULL DEFAULT 0,
    "User_CurrentSite" integer NOT NULL DEFAULT 0,
    "User_LockedReason" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_SiteUsers (
    "Site_Id" integer REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "User_Id" integer REFERENCES sysaf_UserMaster ON DELETE CASCADE,
    PRIMARY KEY ("Site_Id", "User_Id"));

CREATE TABLE sysaf_SiteVersion (
    "SiteVersion_Id" serial PRIMARY KEY,
    "SiteVersion_Version" text NOT NULL);

CREATE TABLE sysaf_SourceFilters (
    "Filter_Id" serial PRIMARY KEY,
    "Filter_Site" integer NOT NULL,
    "Filter_Company" integer NOT NULL,
    "Filter_Table" text NOT NULL,
    "Filter_Value" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_SSISPackages (
    "Package_Id" serial PRIMARY KEY,
    "Package_Site" text NOT NULL,
    "Package_Company" text NOT NULL DEFAULT '',
    "Package_Name" text NOT NULL,
    "Package_Custom" boolean NOT NULL DEFAULT false);

CREATE TABLE sysaf_Settings (
    "Setting_User" text,
    "Setting_Location" text,
    "Setting_Name" text,
    "Setting_Value" text NOT NULL DEFAULT '',
    PRIMARY KEY ("Setting_User", "Setting_Location", "Setting_Name"));

CREATE VIEW sysaf_SiteServersView AS
    SELECT s.*, v."Server_MachineName", v."Server_Connection_Method", v."Server_AdminPort", v."Server_Port",
           v."Server_UseWebService", v."Server_Stopped", v."Server_StoppedReason"
    FROM sysaf_SiteMaster s JOIN sysaf_ServerMaster v ON v."Server_Id" = s."Server_Id";

CREATE VIEW sysaf_SiteCompaniesView AS
    SELECT sc."Site_Id", c.* FROM sysaf_SiteCompanies sc JOIN sysaf_CompanyMaster c ON c."Company_Id" = sc."Company_Id";
--SANBreak
CREATE TABLE sysaf_BookMaster (
    "Book_Id" serial PRIMARY KEY,
    "Site_Id" integer NOT NULL REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "Book_Description" text NOT NULL,
    "Book_Author" text NOT NULL DEFAULT '',
    "Book_AuthorCode" text NOT NULL DEFAULT '',
    "Book_HasPassword" boolean NOT NULL DEFAULT false,
    "Book_Password" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_BookCategories (
    "Category_Id" serial PRIMARY KEY,
    "Book_Id" integer NOT NULL REFERENCES sysaf_BookMaster ON DELETE CASCADE,
    "Category_Description" text NOT NULL);

CREATE TABLE sysaf_BookCategoryViews (
    "View_Id" serial PRIMARY KEY,
    "Category_Id" integer NOT NULL REFERENCES sysaf_BookCategories ON DELETE CASCADE,
    "View_Description" text NOT NULL,
    "View_Source" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_CubeMaster ("Cube_Id" serial PRIMARY KEY, "Cube_Name" text NOT NULL, "Cube_Standard" boolean NOT NULL DEFAULT false);
CREATE TABLE sysaf_DimensionMaster ("Dimension_Id" serial PRIMARY KEY, "Dimension_Name" text NOT NULL, "Dimension_Standard" boolean NOT NULL DEFAULT false);
CREATE TABLE sysaf_ProcedureMaster ("CubeProc_Id" serial PRIMARY KEY, "CubeProc_StoredProcedure" text NOT NULL, "CubeProc_Standard" boolean NOT NULL DEFAULT false);
CREATE TABLE sysaf_FunctionMaster ("Function_Id" serial PRIMARY KEY, "Function_Name" text NOT NULL, "Function_Standard" boolean NOT NULL DEFAULT false);
CREATE TABLE sysaf_TableMaster ("Table_Id" serial PRIMARY KEY, "Table_Name" text NOT NULL, "Table_Standard" boolean NOT NULL DEFAULT false);
CREATE TABLE sysaf_ViewMaster ("View_Id" serial PRIMARY KEY, "View_Name" text NOT NULL, "View_Standard" boolean NOT NULL DEFAULT false);

CREATE TABLE sysaf_CubeDimensions (
    "Cube_Id" integer REFERENCES sysaf_CubeMaster ON DELETE CASCADE,
    "Dimension_Id" integer REFERENCES sysaf_DimensionMaster ON DELETE CASCADE,
    PRIMARY KEY ("Cube_Id", "Dimension_Id"));

CREATE TABLE sysaf_CubeProcedures (
    "Cube_Id" integer REFERENCES sysaf_CubeMaster ON DELETE CASCADE,
    "CubeProc_Id" integer REFERENCES sysaf_ProcedureMaster ON DELETE CASCADE,
    PRIMARY KEY ("Cube_Id", "CubeProc_Id"));

CREATE TABLE sysaf_AnalysisObjectMaster (
    "AnalysisObject_Id" serial PRIMARY KEY,
    "AnalysisObject_Name" text NOT NULL,
    "AnalysisObject_Description" text NOT NULL DEFAULT '',
    "AnalysisObject_PackageName" text NOT NULL DEFAULT '',
    "AnalysisObject_Standard" smallint NOT NULL DEFAULT 0,
    "AnalysisObject_HistoryType" integer NOT NULL DEFAULT 0,
    "AnalysisObject_HistoryPeriod" integer NOT NULL DEFAULT 0);

CREATE TABLE sysaf_AnalysisObjectCubes (
    "AnalysisObject_Id" integer REFERENCES sysaf_AnalysisObjectMaster ON DELETE CASCADE,
    "Cube_Id" integer REFERENCES sysaf_CubeMaster ON DELETE CASCADE,
    PRIMARY KEY ("AnalysisObject_Id", "Cube_Id"));

CREATE TABLE sysaf_AnalysisObjectDimensions (
    "AnalysisObject_Id" integer REFERENCES sysaf_AnalysisObjectMaster ON DELETE CASCADE,
    "Dimension_Id" integer REFERENCES sysaf_DimensionMaster ON DELETE CASCADE,
    PRIMARY KEY ("AnalysisObject_Id", "Dimension_Id"));

CREATE TABLE sysaf_TemplateMaster (
    "Template_Id" serial PRIMARY KEY,
    "Template_Name" text NOT NULL,
    "Template_Target" text NOT NULL DEFAULT '',
    "Template_Standard" smallint NOT NULL DEFAULT 0);

CREATE TABLE sysaf_TemplateDefinitions (
    "TemplateDefinitions_Id" serial PRIMARY KEY,
    "Template_Id" integer NOT NULL REFERENCES sysaf_TemplateMaster ON DELETE CASCADE,
    "Template_Measured" text NOT NULL,
    "Template_OlapStatement" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_UserBooks (
    "User_Id" integer REFERENCES sysaf_UserMaster ON DELETE CASCADE,
    "Site_Id" integer REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "Book_Id" integer REFERENCES sysaf_BookMaster ON DELETE CASCADE,
    "Enabled" boolean NOT NULL DEFAULT false,
    PRIMARY KEY ("User_Id", "Site_Id", "Book_Id"));

CREATE TABLE sysaf_UserCubes (
    "User_Id" integer REFERENCES sysaf_UserMaster ON DELETE CASCADE,
    "Site_Id" integer REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "Cube_Id" integer REFERENCES sysaf_CubeMaster ON DELETE CASCADE,
    "Enabled" boolean NOT NULL DEFAULT false,
    PRIMARY KEY ("User_Id", "Site_Id", "Cube_Id"));

CREATE TABLE sysaf_UserTemplates (
    "User_Id" integer REFERENCES sysaf_UserMaster ON DELETE CASCADE,
    "Site_Id" integer REFERENCES sysaf_SiteMaster ON DELETE CASCADE,
    "Template_Id" integer REFERENCES sysaf_TemplateMaster ON DELETE CASCADE,
    "Enabled" boolean NOT NULL DEFAULT false,
    PRIMARY KEY ("User_Id", "Site_Id", "Template_Id"));

CREATE TABLE sysaf_Variables (
    "Variable_Id" serial PRIMARY KEY,
    "Variable_Name" text NOT NULL,
    "Variable_Description" text NOT NULL DEFAULT '',
    "Variable_Value" text NOT NULL DEFAULT '');

CREATE TABLE sysaf_DiagnosticMaster (
    "Diagnostic_Id" serial PRIMARY KEY,
    "Diagnostic_Description" text NOT NULL,
    "Diagnostic_Type" text NOT NULL DEFAULT '',
    "Diagnostic_Target" text NOT NULL DEFAULT '',
    "Diagnostic_ReturnType" text NOT NULL DEFAULT '',
    "Diagnostic_StandardScript" boolean NOT NULL DEFAULT false,
    "Diagnostic_Script" text NOT NULL DEFAULT '');

CREATE TABLE SAN_Script (
    "Script_Id" serial PRIMARY KEY,
    "Script_Type" text NOT NULL,
    "Script_Name" text NOT NULL,
    "Script_Description" text NOT NULL DEFAULT '',
    "Script_SQLVersion" text NOT NULL,
    "Script_Content" text NOT NULL DEFAULT '',
    "Script_Release" text NOT NULL DEFAULT '',
    "Script_Version" integer NOT NULL DEFAULT 0,
    UNIQUE ("Script_Type", "Script_Name", "Script_SQLVersion"));
--SANBreak
-- Reference data: the standard OLAP and site objects, templates and variables.
INSERT INTO sysaf_CubeMaster ("Cube_Name", "Cube_Standard") VALUES ('Sales', true), ('Debtors', true);
INSERT INTO sysaf_DimensionMaster ("Dimension_Name", "Dimension_Standard") VALUES ('Company', true), ('Date', true), ('Customer', true);
INSERT INTO sysaf_ProcedureMaster ("CubeProc_StoredProcedure", "CubeProc_Standard") VALUES ('Load_Fact_Sales', true), ('Load_Fact_Debtors', true);
INSERT INTO sysaf_FunctionMaster ("Function_Name", "Function_Standard") VALUES ('fn_FiscalPeriod', true);
INSERT INTO sysaf_TableMaster ("Table_Name", "Table_Standard") VALUES ('dim_company', true), ('dim_date', true), ('dim_fiscalperiod', true);
INSERT INTO sysaf_ViewMaster ("View_Name", "View_Standard") VALUES ('View_Sales', true);

INSERT INTO sysaf_CubeDimensions SELECT c."Cube_Id", d."Dimension_Id" FROM sysaf_CubeMaster c, sysaf_DimensionMaster d
    WHERE c."Cube_Name" = 'Sales' OR d."Dimension_Name" <> 'Customer';
INSERT INTO sysaf_CubeProcedures SELECT c."Cube_Id", p."CubeProc_Id" FROM sysaf_CubeMaster c JOIN sysaf_ProcedureMaster p
    ON p."CubeProc_StoredProcedure" = 'Load_Fact_' || c."Cube_Name";

INSERT INTO sysaf_AnalysisObjectMaster ("AnalysisObject_Name", "AnalysisObject_Description", "AnalysisObject_PackageName", "AnalysisObject_Standard", "AnalysisObject_HistoryType", "AnalysisObject_HistoryPeriod")
    VALUES ('Fact_Sales', 'Sales transactions', 'Fact_Sales', 1, 0, 0), ('Fact_Debtors', 'Debtor balances', 'Fact_Debtors', 1, 0, 0);
INSERT INTO sysaf_AnalysisObjectCubes SELECT o."AnalysisObject_Id", c."Cube_Id" FROM sysaf_AnalysisObjectMaster o JOIN sysaf_CubeMaster c
    ON o."AnalysisObject_Name" = 'Fact_' || c."Cube_Name";
INSERT INTO sysaf_AnalysisObjectDimensions SELECT o."AnalysisObject_Id", cd."Dimension_Id" FROM sysaf_AnalysisObjectCubes o JOIN sysaf_CubeDimensions cd
    ON cd."Cube_Id" = o."Cube_Id";

INSERT INTO sysaf_TemplateMaster ("Template_Name", "Template_Target", "Template_Standard") VALUES ('Sales Analysis', 'Sales values and margin', 1);
INSERT INTO sysaf_TemplateDefinitions ("Template_Id", "Template_Measured", "Template_OlapStatement")
    SELECT "Template_Id", 'Sales Value', 'MEMBER [Measures].[Sales Value] AS [Measures].[Value]' FROM sysaf_TemplateMaster WHERE "Template_Name" = 'Sales Analysis'
    UNION ALL
    SELECT "Template_Id", 'Margin', 'with MEMBER [Measures].[Margin] AS [Measures].[Value] - [Measures].[Cost]' FROM sysaf_TemplateMaster WHERE "Template_Name" = 'Sales Analysis';

INSERT INTO sysaf_Variables ("Variable_Name", "Variable_Description", "Variable_Value")
    VALUES ('CurrentYear', 'The latest calendar year', '[Date].[Year].LastChild'), ('AllCompanies', 'Every company', '[Company].[Company].[All]');

INSERT INTO sysaf_SiteVersion ("SiteVersion_Version") VALUES ('7.0.001');
