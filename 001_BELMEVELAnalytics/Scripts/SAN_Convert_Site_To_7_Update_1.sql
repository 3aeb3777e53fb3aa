-- Brings a 7.0 site database to 7.0.001: the site indexes.
CREATE INDEX IF NOT EXISTS ix_dim_company_code ON dim_company (company_code);
CREATE UNIQUE INDEX IF NOT EXISTS ix_dim_date_the_date ON dim_date (the_date);
