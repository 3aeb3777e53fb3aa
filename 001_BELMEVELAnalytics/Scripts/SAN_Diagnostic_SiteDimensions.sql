SELECT 'dim_company' AS table_name, count(*) AS row_count FROM dim_company
UNION ALL SELECT 'dim_date', count(*) FROM dim_date
UNION ALL SELECT 'dim_fiscalperiod', count(*) FROM dim_fiscalperiod;
