-- Programs the leftovers database knows. Rows are read by position: id, name, meta_data.
CREATE TABLE uns_application (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT NOT NULL,
    meta_data TEXT NOT NULL,
    added_date DATETIME,
    modified_date DATETIME
);
