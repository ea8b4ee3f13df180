-- Stand-in for the finance system's tables, which the library reads but does not own: its
-- companies (Global.TablaEmpresa) and its users (Global.TablaUsuario). Passwords (CLAVUSUA) are
-- kept in Cifrado.ObtenerASCII form; ESTAUSUA 'A' marks an active user; ULTIEMPR is the user's
-- last company.
CREATE TABLE FINANC_EMPRESAS (
  CODIEMPR INT PRIMARY KEY,
  IDENEMPR VARCHAR(10),
  NOMBEMPR VARCHAR(100)
);

CREATE TABLE FINANC_USUARIOS (
  CODIUSUA INT PRIMARY KEY,
  IDENUSUA VARCHAR(20),
  CLAVUSUA VARCHAR(200),
  NOMBUSUA VARCHAR(100),
  ESTAUSUA CHAR(1),
  ULTIEMPR INT
);
