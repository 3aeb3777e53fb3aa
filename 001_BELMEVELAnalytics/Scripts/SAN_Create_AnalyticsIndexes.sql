CREATE INDEX IF NOT EXISTS ix_dim_company_code ON dim_company (company_code);
--SANBreak
CREATE UNIQUE INDEX IF NOT EXISTS ix_dim_date_the_date ON dim_date (the_date);
