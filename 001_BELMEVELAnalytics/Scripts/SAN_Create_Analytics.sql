-- Site analytics database (PostgreSQL). Run by the site wizard in parts split at the break markers.
CREATE TABLE IF NOT EXISTS dim_company (
  company_id   serial       PRIMARY KEY,
  company_code varchar(20)  NOT NULL,
  company_name varchar(100)
);
--SANBreak
CREATE TABLE IF NOT EXISTS dim_fiscalperiod (
  period_id     serial      PRIMARY KEY,
  month_of_year int         NOT NULL UNIQUE,
  the_month     varchar(50) NOT NULL
);
INSERT INTO dim_fiscalperiod (month_of_year, the_month)
SELECT m, 'Period ' || m FROM generate_series(1, 12) AS m ON CONFLICT (month_of_year) DO NOTHING;
--SANBreak
CREATE TABLE IF NOT EXISTS dim_date (
  date_id       int  PRIMARY KEY,
  the_date      date NOT NULL,
  the_year      int  NOT NULL,
  month_of_year int  NOT NULL
);
