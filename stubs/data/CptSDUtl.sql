-- Stand-in data for MelroRia's D:\MelroRia\Data\M1\CptSDUtl.mdb, loaded by sqlite3 (stubs/seed.sh):
-- the columns the program reads. The dispenser's port number counts from 0: 3 is COM4.
CREATE TABLE CPTSD96PARA (nWksNo INTEGER, nDyeComPortNo INTEGER);
INSERT INTO CPTSD96PARA VALUES (1, 3);
