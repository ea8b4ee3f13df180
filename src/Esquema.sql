-- Tables of the licence library, for SQL Server. The serial and machine columns of LicenciaSerial
-- and LicenciaSerialDetalle hold Base64 cipher text (Cifrado), about 4/3 of the plain text and more.
CREATE TABLE Empresa (
  empresaCodigo INT IDENTITY(1,1) PRIMARY KEY,
  identificador VARCHAR(10),
  nombre VARCHAR(100),
  contacto VARCHAR(100),
  telefono VARCHAR(30)
);

CREATE TABLE Serial (
  serialCodigo INT IDENTITY(1,1) PRIMARY KEY,
  empresaCodigo INT,
  identificador VARCHAR(10),
  serial VARCHAR(100),
  fechaCreacion DATETIME,
  usuarioCodigo INT,
  estadoSerialCodigo INT,
  cantidadReAsignacion INT,
  diasDeVigencia INT
);

CREATE TABLE Usuario (
  usuarioCodigo INT IDENTITY(1,1) PRIMARY KEY,
  identificador VARCHAR(10),
  nombre VARCHAR(100),
  apellido VARCHAR(100),
  nombreCompleto VARCHAR(201),
  loginId VARCHAR(50),
  loginPassword VARCHAR(50)
);

CREATE TABLE LicenciaSerial (
  serialCodigo INT PRIMARY KEY,
  serial VARCHAR(200),
  fechaCreacion DATETIME,
  equipoIdentificacion VARCHAR(400),
  equipoDescripcion VARCHAR(400),
  fechaAsignacion DATETIME,
  cantidadReAsignacion INT,
  usuarioCodigo INT,
  fechaVencimiento DATETIME
);

CREATE TABLE LicenciaSerialDetalle (
  serialDetalleCodigo INT IDENTITY(1,1) PRIMARY KEY,
  serialCodigo INT,
  equipoIdentificacion VARCHAR(400),
  equipoDescripcion VARCHAR(400),
  fechaAsignacion DATETIME,
  usuarioCodigo INT
);
