SELECT 'sysaf_ServerMaster' AS table_name, count(*) AS row_count FROM sysaf_ServerMaster
UNION ALL SELECT 'sysaf_SiteMaster', count(*) FROM sysaf_SiteMaster
UNION ALL SELECT 'sysaf_CompanyMaster', count(*) FROM sysaf_CompanyMaster
UNION ALL SELECT 'sysaf_UserMaster', count(*) FROM sysaf_UserMaster;
