-- Stand-in data for MelroRia's C:\MelroRia\User\User.mdb, loaded by sqlite3 (stubs/seed.sh):
-- the columns the program reads. The machine's data are on drive D, machine 1.
CREATE TABLE [User] (strDataDrive TEXT, nMachineNo INTEGER);
INSERT INTO [User] VALUES ('D', 1);
