-- Revision marker of the leftovers database: LeftoverDbRepository compares the lowest stored
-- revision with the one the program expects. Rows are read by position: id, revision.
CREATE TABLE IF NOT EXISTS uns_leftoverdb (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    revision INTEGER NOT NULL,
    meta_data TEXT,
    added_date DATETIME,
    modified_date DATETIME
);
