-- Orphan member of the company dimension: facts whose company is unknown point at company 0.
INSERT INTO dim_company (company_id, company_code, company_name) VALUES (0, '', 'No Company') ON CONFLICT (company_id) DO NOTHING;
