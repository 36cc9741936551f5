-- The reader's database: the tables FormMain reads and writes, and those of the BLSoft stand-ins.
CREATE TABLE IF NOT EXISTS sr_users_hub (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  hub_name VARCHAR(100) NOT NULL UNIQUE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS custom_topic (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  broadcastName VARCHAR(255) NOT NULL,
  hubID INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS custom (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  topicID INT NOT NULL,
  output TINYINT NOT NULL DEFAULT 1,
  datafeedChar VARCHAR(255) NULL,
  sourceID INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A custom row's tags are deleted with it.
CREATE TABLE IF NOT EXISTS custom_tag (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  customID INT NOT NULL,
  `key` VARCHAR(100) NOT NULL,
  `value` TEXT NOT NULL,
  `type` VARCHAR(20) NOT NULL,
  FOREIGN KEY (customID) REFERENCES custom (ID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- BLSoft SourceTracking stand-in: one row per data source.
CREATE TABLE IF NOT EXISTS data_source (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL UNIQUE,
  displayName VARCHAR(100) NOT NULL,
  type VARCHAR(20) NOT NULL,
  url VARCHAR(255) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- BLSoft AgentStatus stand-in: the last heartbeat of each module on each machine.
CREATE TABLE IF NOT EXISTS agent_status (
  module VARCHAR(100) NOT NULL,
  machine VARCHAR(100) NOT NULL,
  ok TINYINT NOT NULL,
  message TEXT NOT NULL,
  intervalMinutes INT NOT NULL,
  beat DATETIME NOT NULL,
  PRIMARY KEY (module, machine)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
