-- Leftover files, folders and registry items of a program version (app_id: uns_application.id).
-- Rows are read by position up to last_review_date; the platforms hold PlatformEnum values.
CREATE TABLE uns_application_data (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    app_id INTEGER NOT NULL REFERENCES uns_application(id),
    name TEXT NOT NULL,
    app_version TEXT NOT NULL,
    app_platform TEXT NOT NULL,
    os_version TEXT NOT NULL,
    os_platform TEXT NOT NULL,
    app_metadata TEXT NOT NULL,
    file_or_folder_items_data TEXT NOT NULL,
    regestry_items_data TEXT NOT NULL,
    last_review_date DATETIME,
    added_date DATETIME,
    modified_date DATETIME
);
